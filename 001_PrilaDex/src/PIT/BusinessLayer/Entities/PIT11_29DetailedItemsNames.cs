/*
 * Specialises the detailed-item model with T = string, so each field holds a text value, and adds
 * the two checks that report whether any tracked field, or any field from P_98 to P_105, is
 * filled. Both checks treat null and "" the same.
 */
using System;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    /// <summary>
    /// Entity used by PIT11/29 Form but with values being names of DataSources used to feed form
    /// </summary>
    public class PIT11_29DetailedItemsNames : PIT11_29DetailedItemsBase<string>
    {
        /// <summary>
        /// Returns true as soon as any tracked field holds a value. Example: with only P_35 = "X",
        /// the negated group of P_29 to P_48 is true; with only P_120 = 3, the int test is true;
        /// with every string null or empty and P_118 to P_121 all 0, the result is false.
        /// </summary>
        public override bool HasAnyValue()
        {
            // The first group is written as "not all empty", which works the same as the OR of
            // non-empty checks that follows. P_89 to P_96, P_107, P_117, P_5, P_11 and P_28 are
            // not tested, so a value only in those fields leaves the result false.
            return
                !(String.IsNullOrEmpty(P_29) && String.IsNullOrEmpty(P_30) && String.IsNullOrEmpty(P_31) && String.IsNullOrEmpty(P_32) && String.IsNullOrEmpty(P_33) && String.IsNullOrEmpty(P_34) &&
                String.IsNullOrEmpty(P_35) && String.IsNullOrEmpty(P_36) && String.IsNullOrEmpty(P_37) && String.IsNullOrEmpty(P_38) && String.IsNullOrEmpty(P_39) && String.IsNullOrEmpty(P_40) &&
                String.IsNullOrEmpty(P_41) && String.IsNullOrEmpty(P_42) && String.IsNullOrEmpty(P_43) && String.IsNullOrEmpty(P_44) && String.IsNullOrEmpty(P_45) && String.IsNullOrEmpty(P_46) &&
                String.IsNullOrEmpty(P_47) && String.IsNullOrEmpty(P_48)) ||
                !String.IsNullOrEmpty(P_49) || !String.IsNullOrEmpty(P_50) || !String.IsNullOrEmpty(P_51) || !String.IsNullOrEmpty(P_52) || !String.IsNullOrEmpty(P_53) ||
                !String.IsNullOrEmpty(P_54) || !String.IsNullOrEmpty(P_55) || !String.IsNullOrEmpty(P_56) || !String.IsNullOrEmpty(P_57) || !String.IsNullOrEmpty(P_58) ||
                !String.IsNullOrEmpty(P_59) || !String.IsNullOrEmpty(P_60) || !String.IsNullOrEmpty(P_61) || !String.IsNullOrEmpty(P_62) || !String.IsNullOrEmpty(P_63) ||
                !String.IsNullOrEmpty(P_64) || !String.IsNullOrEmpty(P_65) || !String.IsNullOrEmpty(P_66) || !String.IsNullOrEmpty(P_67) || !String.IsNullOrEmpty(P_68) ||
                !String.IsNullOrEmpty(P_69) || !String.IsNullOrEmpty(P_70) || !String.IsNullOrEmpty(P_71) || !String.IsNullOrEmpty(P_72) || !String.IsNullOrEmpty(P_73) ||
                !String.IsNullOrEmpty(P_74) || !String.IsNullOrEmpty(P_75) || !String.IsNullOrEmpty(P_76) || !String.IsNullOrEmpty(P_77) || !String.IsNullOrEmpty(P_78) ||
                !String.IsNullOrEmpty(P_79) || !String.IsNullOrEmpty(P_80) || !String.IsNullOrEmpty(P_81) || !String.IsNullOrEmpty(P_82) || !String.IsNullOrEmpty(P_83) ||
                !String.IsNullOrEmpty(P_84) || !String.IsNullOrEmpty(P_85) || !String.IsNullOrEmpty(P_86) || !String.IsNullOrEmpty(P_87) || !String.IsNullOrEmpty(P_88) ||
                !String.IsNullOrEmpty(P_97) || !String.IsNullOrEmpty(P_98) || !String.IsNullOrEmpty(P_99) || !String.IsNullOrEmpty(P_100) ||
                !String.IsNullOrEmpty(P_101) || !String.IsNullOrEmpty(P_102) || !String.IsNullOrEmpty(P_103) || !String.IsNullOrEmpty(P_104) || !String.IsNullOrEmpty(P_105) ||
                !String.IsNullOrEmpty(P_106) || !String.IsNullOrEmpty(P_108) || !String.IsNullOrEmpty(P_109) || !String.IsNullOrEmpty(P_110) || !String.IsNullOrEmpty(P_111) ||
                !String.IsNullOrEmpty(P_112) || !String.IsNullOrEmpty(P_113) || !String.IsNullOrEmpty(P_114) || !String.IsNullOrEmpty(P_115) || !String.IsNullOrEmpty(P_116)
                || P_118 != 0 || P_119 != 0 || P_120 != 0 || P_121 != 0 || !String.IsNullOrEmpty(P_122) || !String.IsNullOrEmpty(P_123);
        }

        /// <summary>
        /// True when any of the eight fields P_98 to P_105 is non-empty. The checks run in a
        /// different order than the field numbers, but that does not change the result.
        /// </summary>
        public override bool HasAuthorizedPersonFullName()
        {
            return !String.IsNullOrEmpty(P_98) || !String.IsNullOrEmpty(P_100) || !String.IsNullOrEmpty(P_102) || !String.IsNullOrEmpty(P_104) || !String.IsNullOrEmpty(P_105) ||
                   !String.IsNullOrEmpty(P_99) || !String.IsNullOrEmpty(P_101) || !String.IsNullOrEmpty(P_103);
        }        
    }   
 }
