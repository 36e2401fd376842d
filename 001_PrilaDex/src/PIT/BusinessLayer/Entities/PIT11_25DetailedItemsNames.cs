/*
 * Detailed items with the base closed over string, where a text item counts as filled when it is
 * neither null nor empty. The item ranges checked match PIT11_25DetailedItems, and
 * PIT11_25DeclarationFieldNames calls these two checks to decide whether its full-name properties
 * return text or an empty string.
 */
namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class PIT11_25DetailedItemsNames : PIT11_25DetailedItemsBase<string>
    {
        #region Methods

        /// <summary>
        /// True when any of P_29 to P_74 or P_83 to P_88 holds non-empty text, or when P_89, still
        /// numeric here, is non-zero. A single space counts as filled, since only null and "" are
        /// treated as empty. P_75 to P_82 are not examined; they belong to
        /// HasAuthorizedPersonFullName. With every text item null and P_89 = 2, the result is true.
        /// </summary>
        public override bool HasAnyValue()
        {
            return !string.IsNullOrEmpty(this.P_29)
                || !string.IsNullOrEmpty(this.P_30)
                || !string.IsNullOrEmpty(this.P_31)
                || !string.IsNullOrEmpty(this.P_32)
                || !string.IsNullOrEmpty(this.P_33)
                || !string.IsNullOrEmpty(this.P_34)
                || !string.IsNullOrEmpty(this.P_35)
                || !string.IsNullOrEmpty(this.P_36)
                || !string.IsNullOrEmpty(this.P_37)
                || !string.IsNullOrEmpty(this.P_38)
                || !string.IsNullOrEmpty(this.P_39)
                || !string.IsNullOrEmpty(this.P_40)
                || !string.IsNullOrEmpty(this.P_41)
                || !string.IsNullOrEmpty(this.P_42)
                || !string.IsNullOrEmpty(this.P_43)
                || !string.IsNullOrEmpty(this.P_44)
                || !string.IsNullOrEmpty(this.P_45)
                || !string.IsNullOrEmpty(this.P_46)
                || !string.IsNullOrEmpty(this.P_47)
                || !string.IsNullOrEmpty(this.P_48)
                || !string.IsNullOrEmpty(this.P_49)
                || !string.IsNullOrEmpty(this.P_50)
                || !string.IsNullOrEmpty(this.P_51)
                || !string.IsNullOrEmpty(this.P_52)
                || !string.IsNullOrEmpty(this.P_53)
                || !string.IsNullOrEmpty(this.P_54)
                || !string.IsNullOrEmpty(this.P_55)
                || !string.IsNullOrEmpty(this.P_56)
                || !string.IsNullOrEmpty(this.P_57)
                || !string.IsNullOrEmpty(this.P_58)
                || !string.IsNullOrEmpty(this.P_59)
                || !string.IsNullOrEmpty(this.P_60)
                || !string.IsNullOrEmpty(this.P_61)
                || !string.IsNullOrEmpty(this.P_62)
                || !string.IsNullOrEmpty(this.P_63)
                || !string.IsNullOrEmpty(this.P_64)
                || !string.IsNullOrEmpty(this.P_65)
                || !string.IsNullOrEmpty(this.P_66)
                || !string.IsNullOrEmpty(this.P_67)
                || !string.IsNullOrEmpty(this.P_68)
                || !string.IsNullOrEmpty(this.P_69)
                || !string.IsNullOrEmpty(this.P_70)
                || !string.IsNullOrEmpty(this.P_71)
                || !string.IsNullOrEmpty(this.P_72)
                || !string.IsNullOrEmpty(this.P_73)
                || !string.IsNullOrEmpty(this.P_74)
                || !string.IsNullOrEmpty(this.P_83)
                || !string.IsNullOrEmpty(this.P_84)
                || !string.IsNullOrEmpty(this.P_85)
                || !string.IsNullOrEmpty(this.P_86)
                || !string.IsNullOrEmpty(this.P_87)
                || !string.IsNullOrEmpty(this.P_88)
                || this.P_89 != 0;
        }

        /// <summary>
        /// Examines the eight items P_75 to P_82, all text here, and returns true as soon as one is
        /// non-empty. The order only changes how early the check stops, not the result.
        /// </summary>
        public override bool HasAuthorizedPersonFullName()
        {
            return !string.IsNullOrEmpty(this.P_75) 
                || !string.IsNullOrEmpty(this.P_77) 
                || !string.IsNullOrEmpty(this.P_79) 
                || !string.IsNullOrEmpty(this.P_81) 
                || !string.IsNullOrEmpty(this.P_82)
                || !string.IsNullOrEmpty(this.P_76)
                || !string.IsNullOrEmpty(this.P_78)
                || !string.IsNullOrEmpty(this.P_80);
        }

        #endregion Methods
    }
}
