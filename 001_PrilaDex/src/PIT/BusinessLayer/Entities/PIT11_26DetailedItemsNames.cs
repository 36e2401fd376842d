/*
 * Holds the detailed positions as strings, the type the declaration uses for PozycjeSzczegolowe,
 * and treats a position as filled when its string is non-empty. Both presence tests cover the same
 * positions as the decimal variant, so the two classes agree on which fields count.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class PIT11_26DetailedItemsNames : PIT11_26DetailedItemsBase<string>
    {
        /// <summary>
        /// True when any of P_29 to P_74 or P_83 to P_88 is neither null nor empty, or P_89 is not
        /// 0. The text is not trimmed or parsed, so " " and "0" both count as values, unlike 0 in
        /// the decimal variant.
        /// </summary>
        public override bool HasAnyValue()
        {
            return
             !string.IsNullOrEmpty(P_29) || !string.IsNullOrEmpty(P_30) || !string.IsNullOrEmpty(P_31) || !string.IsNullOrEmpty(P_32) || !string.IsNullOrEmpty(P_33) || !string.IsNullOrEmpty(P_34) || !string.IsNullOrEmpty(P_35) || !string.IsNullOrEmpty(P_36) ||
             !string.IsNullOrEmpty(P_37) || !string.IsNullOrEmpty(P_38) || !string.IsNullOrEmpty(P_39) || !string.IsNullOrEmpty(P_40) || !string.IsNullOrEmpty(P_41) || !string.IsNullOrEmpty(P_42) || !string.IsNullOrEmpty(P_43) || !string.IsNullOrEmpty(P_44) ||
             !string.IsNullOrEmpty(P_45) || !string.IsNullOrEmpty(P_46) || !string.IsNullOrEmpty(P_47) || !string.IsNullOrEmpty(P_48) || !string.IsNullOrEmpty(P_49) || !string.IsNullOrEmpty(P_50) || !string.IsNullOrEmpty(P_51) || !string.IsNullOrEmpty(P_52) ||
             !string.IsNullOrEmpty(P_53) || !string.IsNullOrEmpty(P_54) || !string.IsNullOrEmpty(P_55) || !string.IsNullOrEmpty(P_56) || !string.IsNullOrEmpty(P_57) || !string.IsNullOrEmpty(P_58) || !string.IsNullOrEmpty(P_59) || !string.IsNullOrEmpty(P_60) ||
             !string.IsNullOrEmpty(P_61) || !string.IsNullOrEmpty(P_62) || !string.IsNullOrEmpty(P_63) || !string.IsNullOrEmpty(P_64) || !string.IsNullOrEmpty(P_65) || !string.IsNullOrEmpty(P_66) || !string.IsNullOrEmpty(P_67) || !string.IsNullOrEmpty(P_68) ||
             !string.IsNullOrEmpty(P_69) || !string.IsNullOrEmpty(P_70) || !string.IsNullOrEmpty(P_71) || !string.IsNullOrEmpty(P_72) || !string.IsNullOrEmpty(P_73) || !string.IsNullOrEmpty(P_74) || !string.IsNullOrEmpty(P_83) || !string.IsNullOrEmpty(P_84) ||
             !string.IsNullOrEmpty(P_85) || !string.IsNullOrEmpty(P_86) || !string.IsNullOrEmpty(P_87) || !string.IsNullOrEmpty(P_88) || P_89 != 0;
        }

        /// <summary>
        /// Decides whether the declaration builds AuthorizedPersonFullName. Any non-empty position
        /// from P_75 to P_82 is enough, including one that holds only spaces.
        /// </summary>
        public override bool HasAuthorizedPersonFullName()
        {
            return !string.IsNullOrEmpty(P_75)
                || !string.IsNullOrEmpty(P_77)
                || !string.IsNullOrEmpty(P_79)
                || !string.IsNullOrEmpty(P_81)
                || !string.IsNullOrEmpty(P_82)
                || !string.IsNullOrEmpty(P_76)
                || !string.IsNullOrEmpty(P_78)
                || !string.IsNullOrEmpty(P_80);
        }
    }
}
