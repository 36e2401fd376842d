/*
 * Fixes the position type of PIT11_29DetailedItemsBase to decimal and supplies the two emptiness
 * tests that gate the executing and authorized person names in the declaration classes.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
  public class PIT11_29DetailedItems : PIT11_29DetailedItemsBase<decimal>
  {
    #region HasAnyValue
    /// <summary>
    /// True as soon as any listed position differs from zero. The list covers P_29 to P_123 but
    /// leaves out P_89, P_99, P_101 and P_103, so values only in those positions, or only below
    /// P_29, give false.
    /// </summary>
    public override bool HasAnyValue()
    {
      return this.P_29 != 0 || this.P_30 != 0 || this.P_31 != 0 || this.P_32 != 0 || this.P_33 != 0 ||
        this.P_34 != 0 || this.P_35 != 0 || this.P_36 != 0 || this.P_37 != 0 || this.P_38 != 0 ||
        this.P_39 != 0 || this.P_40 != 0 || this.P_41 != 0 || this.P_42 != 0 || this.P_43 != 0 ||
        this.P_44 != 0 || this.P_45 != 0 || this.P_46 != 0 || this.P_47 != 0 || this.P_48 != 0 ||
        this.P_49 != 0 || this.P_50 != 0 || this.P_51 != 0 || this.P_52 != 0 || this.P_53 != 0 ||
        this.P_54 != 0 || this.P_55 != 0 || this.P_56 != 0 || this.P_57 != 0 || this.P_58 != 0 ||
        this.P_59 != 0 || this.P_60 != 0 || this.P_61 != 0 || this.P_62 != 0 || this.P_63 != 0 ||
        this.P_64 != 0 || this.P_65 != 0 || this.P_66 != 0 || this.P_67 != 0 || this.P_68 != 0 ||
        this.P_69 != 0 || this.P_70 != 0 || this.P_71 != 0 || this.P_72 != 0 || this.P_73 != 0 ||
        this.P_74 != 0 || this.P_75 != 0 || this.P_76 != 0 || this.P_77 != 0 || this.P_78 != 0 ||
        this.P_79 != 0 || this.P_80 != 0 || this.P_81 != 0 || this.P_82 != 0 || this.P_83 != 0 ||
        this.P_84 != 0 || this.P_85 != 0 || this.P_86 != 0 || this.P_87 != 0 || this.P_88 != 0 ||
        this.P_90 != 0 || this.P_91 != 0 || this.P_92 != 0 || this.P_93 != 0 ||
        this.P_94 != 0 || this.P_95 != 0 || this.P_96 != 0 || this.P_97 != 0 || this.P_98 != 0 ||
        this.P_100 != 0 || this.P_102 != 0 || this.P_104 != 0 || this.P_105 != 0 || this.P_106 != 0 ||
        this.P_107 != 0 || this.P_108 != 0 || this.P_109 != 0 || this.P_110 != 0 || this.P_111 != 0 ||
        this.P_112 != 0 || this.P_113 != 0 || this.P_114 != 0 || this.P_115 != 0 || this.P_116 != 0 ||
        this.P_117 != 0 || this.P_118 != 0 || this.P_119 != 0 || this.P_120 != 0 || this.P_121 != 0 ||
        this.P_122 != 0 || this.P_123 != 0;
    }
    #endregion

    #region HasAuthorizedPersonFullName
    /// <summary>
    /// Mixes numeric and text positions: P_98, P_100, P_102, P_104 and P_105 count when non-zero,
    /// and P_99, P_101 and P_103 count when neither null nor empty.
    /// </summary>
    public override bool HasAuthorizedPersonFullName()
    {
      return this.P_98 != 0 || this.P_100 != 0 || this.P_102 != 0 || this.P_104 != 0 || this.P_105 != 0 || !string.IsNullOrEmpty(this.P_99) || !string.IsNullOrEmpty(this.P_101) || !string.IsNullOrEmpty(this.P_103);
    }
    #endregion
  }
}
