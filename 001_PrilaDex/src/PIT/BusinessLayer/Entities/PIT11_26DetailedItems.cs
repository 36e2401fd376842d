/*
 * Holds the detailed positions as decimal amounts and decides presence by comparing them with
 * zero. HasAnyValue covers the amount positions and P_89. HasAuthorizedPersonFullName covers P_75
 * to P_82 and mixes decimal and string checks, because P_76, P_78 and P_80 are strings in the base
 * class whatever T is.
 */
using PrilaDex.Common;
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class PIT11_26DetailedItems:PIT11_26DetailedItemsBase<decimal>
    {
        /// <summary>
        /// True when any of P_29 to P_74 or P_83 to P_88 is non-zero, or P_89 is not 0; P_75 to
        /// P_82 are not checked. Decimal equality ignores scale, so 0.00m counts as empty just like
        /// 0m.
        /// </summary>
        public override bool HasAnyValue()
        {
            return
             (P_29 != decimal.Zero) || (P_30 != decimal.Zero) || (P_31 != decimal.Zero) || (P_32 != decimal.Zero) || (P_33 != decimal.Zero) || (P_34 != decimal.Zero) || (P_35 != decimal.Zero) || (P_36 != decimal.Zero) ||
             (P_37 != decimal.Zero) || (P_38 != decimal.Zero) || (P_39 != decimal.Zero) || (P_40 != decimal.Zero) || (P_41 != decimal.Zero) || (P_42 != decimal.Zero) || (P_43 != decimal.Zero) || (P_44 != decimal.Zero) ||
             (P_45 != decimal.Zero) || (P_46 != decimal.Zero) || (P_47 != decimal.Zero) || (P_48 != decimal.Zero) || (P_49 != decimal.Zero) || (P_50 != decimal.Zero) || (P_51 != decimal.Zero) || (P_52 != decimal.Zero) ||
             (P_53 != decimal.Zero) || (P_54 != decimal.Zero) || (P_55 != decimal.Zero) || (P_56 != decimal.Zero) || (P_57 != decimal.Zero) || (P_58 != decimal.Zero) || (P_59 != decimal.Zero) || (P_60 != decimal.Zero) ||
             (P_61 != decimal.Zero) || (P_62 != decimal.Zero) || (P_63 != decimal.Zero) || (P_64 != decimal.Zero) || (P_65 != decimal.Zero) || (P_66 != decimal.Zero) || (P_67 != decimal.Zero) || (P_68 != decimal.Zero) ||
             (P_69 != decimal.Zero) || (P_70 != decimal.Zero) || (P_71 != decimal.Zero) || (P_72 != decimal.Zero) || (P_73 != decimal.Zero) || (P_74 != decimal.Zero) ||(P_83 != decimal.Zero) || (P_84 != decimal.Zero) ||
             (P_85 != decimal.Zero) || (P_86 != decimal.Zero) || (P_87 != decimal.Zero) || (P_88 != decimal.Zero) || (P_89 != 0);
        }

        public override bool HasAuthorizedPersonFullName()
        {
            // Only one of the eight positions needs a value, for example P_78 holding text while
            // every amount stays 0.
            return (P_75 != decimal.Zero)
                || (P_77 != decimal.Zero)
                || (P_79 != decimal.Zero)
                || (P_81 != decimal.Zero)
                || (P_82 != decimal.Zero)
                || !string.IsNullOrEmpty(P_76)
                || !string.IsNullOrEmpty(P_78)
                || !string.IsNullOrEmpty(P_80);
        }
    }
}
