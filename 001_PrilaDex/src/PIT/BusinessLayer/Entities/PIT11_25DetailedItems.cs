/*
 * Detailed items with the base closed over decimal, where a numeric item counts as filled when it
 * differs from zero. HasAnyValue gates ExecutionPersonFullName, and HasAuthorizedPersonFullName
 * gates AuthorizedPersonFullName, in PIT11_25Declaration.
 */
namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class PIT11_25DetailedItems : PIT11_25DetailedItemsBase<decimal>
    {
        #region Methods

        /// <summary>
        /// True when any item from P_29 to P_74 or from P_83 to P_89 is non-zero. P_75 to P_82 are
        /// left out because HasAuthorizedPersonFullName covers them. With every item zero except
        /// P_45 = 150, the result is true; all zeros gives false and an empty execution-person
        /// name.
        /// </summary>
        public override bool HasAnyValue()
        {
            return this.P_29 != 0
                || this.P_30 != 0
                || this.P_31 != 0
                || this.P_32 != 0
                || this.P_33 != 0
                || this.P_34 != 0
                || this.P_35 != 0
                || this.P_36 != 0
                || this.P_37 != 0
                || this.P_38 != 0
                || this.P_39 != 0
                || this.P_40 != 0
                || this.P_41 != 0
                || this.P_42 != 0
                || this.P_43 != 0
                || this.P_44 != 0
                || this.P_45 != 0
                || this.P_46 != 0
                || this.P_47 != 0
                || this.P_48 != 0
                || this.P_49 != 0
                || this.P_50 != 0
                || this.P_51 != 0
                || this.P_52 != 0
                || this.P_53 != 0
                || this.P_54 != 0
                || this.P_55 != 0
                || this.P_56 != 0
                || this.P_57 != 0
                || this.P_58 != 0
                || this.P_59 != 0
                || this.P_60 != 0
                || this.P_61 != 0
                || this.P_62 != 0
                || this.P_63 != 0
                || this.P_64 != 0
                || this.P_65 != 0
                || this.P_66 != 0
                || this.P_67 != 0
                || this.P_68 != 0
                || this.P_69 != 0
                || this.P_70 != 0
                || this.P_71 != 0
                || this.P_72 != 0
                || this.P_73 != 0
                || this.P_74 != 0
                || this.P_83 != 0
                || this.P_84 != 0
                || this.P_85 != 0
                || this.P_86 != 0
                || this.P_87 != 0
                || this.P_88 != 0
                || this.P_89 != 0;
        }

        /// <summary>
        /// True when any of P_75, P_77, P_79, P_81 or P_82 is non-zero, or any of the text items
        /// P_76, P_78 or P_80 is neither null nor empty.
        /// </summary>
        public override bool HasAuthorizedPersonFullName()
        {
            return this.P_75 != 0 
                || this.P_77 != 0
                || this.P_79 != 0
                || this.P_81 != 0
                || this.P_82 != 0
                || !string.IsNullOrEmpty(this.P_76)
                || !string.IsNullOrEmpty(this.P_78)
                || !string.IsNullOrEmpty(this.P_80);
        }

        #endregion Methods
    }
}
