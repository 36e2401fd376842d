/*
 * Holds the detailed positions of the declaration in one generic base whose amount positions have
 * type T, with a decimal variant and a string variant. The positions P_5, P_11, P_28, P_107_1 to
 * P_107_3 and P_108 are int in both variants, and P_90, P_92 and P_94 are always strings. Each
 * variant overrides two checks that split the positions into the authorised-person block P_89 to
 * P_96 and all other amount and option positions. P_5, P_11 and P_28 are in neither check.
 * PIT11_28DeclarationFieldNames uses the string variant and calls these checks to decide whether
 * to build its name strings.
 */
namespace PrilaDex.PIT.BusinessLayer.Entities
{
	using System.Xml.Serialization;

    /// <summary>
    /// Decimal variant, where an amount of zero counts as no value.
    /// </summary>
    public class PIT11_28DetailedItems : PIT11_28DetailedItemsBase<decimal>
	{
		/// <summary>
		/// P_89 to P_96 (authorised person) are left out here and checked by
		/// HasAuthorizedPersonFullName.
		/// </summary>
		public override bool HasAnyValue()
		{
			// Tests P_29 to P_88, P_97 to P_110 and the int options against zero. For example, if
			// every amount is zero but P_108 is 2, the result is true. A block holding only P_5,
			// P_11 or P_28 counts as empty.
			return this.P_29 != decimal.Zero || this.P_30 != decimal.Zero || this.P_31 != decimal.Zero || this.P_32 != decimal.Zero || 
				this.P_33 != decimal.Zero || this.P_34 != decimal.Zero || this.P_35 != decimal.Zero || this.P_36 != decimal.Zero || 
				this.P_37 != decimal.Zero || this.P_38 != decimal.Zero || this.P_39 != decimal.Zero || this.P_40 != decimal.Zero ||
				this.P_41 != decimal.Zero || this.P_42 != decimal.Zero || this.P_43 != decimal.Zero || this.P_44 != decimal.Zero ||
				this.P_45 != decimal.Zero || this.P_46 != decimal.Zero || this.P_47 != decimal.Zero || this.P_48 != decimal.Zero ||
				this.P_49 != decimal.Zero || this.P_50 != decimal.Zero || this.P_51 != decimal.Zero || this.P_52 != decimal.Zero ||
				this.P_53 != decimal.Zero || this.P_54 != decimal.Zero || this.P_55 != decimal.Zero || this.P_56 != decimal.Zero ||
				this.P_57 != decimal.Zero || this.P_58 != decimal.Zero || this.P_59 != decimal.Zero || this.P_60 != decimal.Zero ||
				this.P_61 != decimal.Zero || this.P_62 != decimal.Zero || this.P_63 != decimal.Zero || this.P_64 != decimal.Zero ||
				this.P_65 != decimal.Zero || this.P_66 != decimal.Zero || this.P_67 != decimal.Zero || this.P_68 != decimal.Zero ||
				this.P_69 != decimal.Zero || this.P_70 != decimal.Zero || this.P_71 != decimal.Zero || this.P_72 != decimal.Zero ||
				this.P_73 != decimal.Zero || this.P_74 != decimal.Zero || this.P_75 != decimal.Zero || this.P_76 != decimal.Zero ||
				this.P_77 != decimal.Zero || this.P_78 != decimal.Zero || this.P_79 != decimal.Zero || this.P_80 != decimal.Zero ||
				this.P_81 != decimal.Zero || this.P_82 != decimal.Zero || this.P_83 != decimal.Zero || this.P_84 != decimal.Zero ||
				this.P_85 != decimal.Zero || this.P_86 != decimal.Zero || this.P_87 != decimal.Zero || this.P_88 != decimal.Zero ||
				this.P_97 != decimal.Zero || this.P_98 != decimal.Zero || this.P_99 != decimal.Zero || 
				this.P_100 != decimal.Zero || this.P_101 != decimal.Zero || this.P_102 != decimal.Zero ||
                this.P_103 != decimal.Zero || this.P_104 != decimal.Zero || this.P_105 != decimal.Zero || this.P_106 != decimal.Zero ||
                this.P_107_1 != 0 || this.P_107_2 != 0 || this.P_107_3 != 0 || this.P_108 != 0 ||
                this.P_109 != decimal.Zero || this.P_110 != decimal.Zero;
		}

		/// <summary>
		/// The decimal positions of the authorised-person block are compared with zero, and the
		/// three string positions are tested for null or empty. For example, P_92 = "x" with all
		/// amounts zero gives true.
		/// </summary>
		public override bool HasAuthorizedPersonFullName()
		{
			return this.P_89 != decimal.Zero || this.P_91 != decimal.Zero || this.P_93 != decimal.Zero || this.P_95 != decimal.Zero || this.P_96 != decimal.Zero ||
				   !string.IsNullOrEmpty(this.P_90) || !string.IsNullOrEmpty(this.P_92) || !string.IsNullOrEmpty(this.P_94);
		}
	}

	/// <summary>
	/// String variant, where a null or empty string counts as no value. Whitespace still counts as
	/// a value.
	/// </summary>
	public class PIT11_28DetailedItemsNames : PIT11_28DetailedItemsBase<string>
	{
		public override bool HasAnyValue()
		{
			// Covers the same positions as the decimal HasAnyValue. The int options are still
			// compared with 0 because they stay int here.
			return 
				!string.IsNullOrEmpty(this.P_29) || !string.IsNullOrEmpty(this.P_30) || !string.IsNullOrEmpty(this.P_31) || !string.IsNullOrEmpty(this.P_32) || 
				!string.IsNullOrEmpty(this.P_33) || !string.IsNullOrEmpty(this.P_34) || !string.IsNullOrEmpty(this.P_35) || !string.IsNullOrEmpty(this.P_36) || 
				!string.IsNullOrEmpty(this.P_37) || !string.IsNullOrEmpty(this.P_38) || !string.IsNullOrEmpty(this.P_39) || !string.IsNullOrEmpty(this.P_40) ||
				!string.IsNullOrEmpty(this.P_41) || !string.IsNullOrEmpty(this.P_42) || !string.IsNullOrEmpty(this.P_43) || !string.IsNullOrEmpty(this.P_44) ||
				!string.IsNullOrEmpty(this.P_45) || !string.IsNullOrEmpty(this.P_46) || !string.IsNullOrEmpty(this.P_47) || !string.IsNullOrEmpty(this.P_48) ||
				!string.IsNullOrEmpty(this.P_49) || !string.IsNullOrEmpty(this.P_50) || !string.IsNullOrEmpty(this.P_51) || !string.IsNullOrEmpty(this.P_52) ||
				!string.IsNullOrEmpty(this.P_53) || !string.IsNullOrEmpty(this.P_54) || !string.IsNullOrEmpty(this.P_55) || !string.IsNullOrEmpty(this.P_56) ||
				!string.IsNullOrEmpty(this.P_57) || !string.IsNullOrEmpty(this.P_58) || !string.IsNullOrEmpty(this.P_59) || !string.IsNullOrEmpty(this.P_60) ||
				!string.IsNullOrEmpty(this.P_61) || !string.IsNullOrEmpty(this.P_62) || !string.IsNullOrEmpty(this.P_63) || !string.IsNullOrEmpty(this.P_64) ||
				!string.IsNullOrEmpty(this.P_65) || !string.IsNullOrEmpty(this.P_66) || !string.IsNullOrEmpty(this.P_67) || !string.IsNullOrEmpty(this.P_68) ||
				!string.IsNullOrEmpty(this.P_69) || !string.IsNullOrEmpty(this.P_70) || !string.IsNullOrEmpty(this.P_71) || !string.IsNullOrEmpty(this.P_72) ||
				!string.IsNullOrEmpty(this.P_73) || !string.IsNullOrEmpty(this.P_74) || !string.IsNullOrEmpty(this.P_75) || !string.IsNullOrEmpty(this.P_76) ||
				!string.IsNullOrEmpty(this.P_77) || !string.IsNullOrEmpty(this.P_78) || !string.IsNullOrEmpty(this.P_79) || !string.IsNullOrEmpty(this.P_80) ||
				!string.IsNullOrEmpty(this.P_81) || !string.IsNullOrEmpty(this.P_82) || !string.IsNullOrEmpty(this.P_83) || !string.IsNullOrEmpty(this.P_84) ||
				!string.IsNullOrEmpty(this.P_85) || !string.IsNullOrEmpty(this.P_86) || !string.IsNullOrEmpty(this.P_87) || !string.IsNullOrEmpty(this.P_88) ||
				!string.IsNullOrEmpty(this.P_97) || !string.IsNullOrEmpty(this.P_98) || !string.IsNullOrEmpty(this.P_99) || !string.IsNullOrEmpty(this.P_100) ||
				!string.IsNullOrEmpty(this.P_101) || !string.IsNullOrEmpty(this.P_102) || !string.IsNullOrEmpty(this.P_103) || !string.IsNullOrEmpty(this.P_104) ||
				!string.IsNullOrEmpty(this.P_105) || !string.IsNullOrEmpty(this.P_106) || 
				this.P_107_1 != 0 || this.P_107_2 != 0 || this.P_107_3 != 0 || this.P_108 != 0 ||
				!string.IsNullOrEmpty(this.P_109) || !string.IsNullOrEmpty(this.P_110);
		}

		public override bool HasAuthorizedPersonFullName()
		{
			// With T being string, all eight authorised-person positions use the same
			// null-or-empty test.
			return !string.IsNullOrEmpty(P_89) || !string.IsNullOrEmpty(P_91) || !string.IsNullOrEmpty(P_93) || !string.IsNullOrEmpty(P_95) || !string.IsNullOrEmpty(P_96) ||
				   !string.IsNullOrEmpty(P_90) || !string.IsNullOrEmpty(P_92) || !string.IsNullOrEmpty(P_94);
		}
	}

	/// <summary>
	/// Shared position set for both variants. XmlSerializer writes each position as an element with
	/// the same name as its property.
	/// </summary>
	public class PIT11_28DetailedItemsBase<T>
	{
        /// <summary>
        /// Numer kolejny wystąpienia (Świadectwa) u płatnika - jest to liczba, która jednoznacznie zidentyfikuje świadectwo, wystawione przez
        /// danego płatnika (w ramach jednego roku podatkowego) względem podatnika. Większość płatników będzie wypełniała to pole na 1.
        /// Ewentualnie w przypadku wystawienia korekty, obie deklaracje będą miały ten numer jeżeli korekta dotyczy tego właśnie świadectwa.
        /// </summary>
        [XmlElement("P_5")]
        public int? P_5 { get; set; }

        /// <summary>
        /// Czy podatnik jest Rezydentem (1), czy Nierezydentem (2)
        /// Wartość pola stała - 1 lub 2
        /// </summary>
        [XmlElement("P_11")]
		public int P_11 { get; set; }

		/// <summary>
		/// Rodzaj Świadectwa: opcja 1, 2, 3 lub 4
		/// Wartość pola stała - 1, 2, 3 lub 4
		/// </summary>
		[XmlElement("P_28")]
		public int P_28 { get; set; }

		/// <summary>
		/// P_29 to P_88 are T-typed positions, all included in HasAnyValue.
		/// </summary>
		[XmlElement("P_29")]
		public T P_29 { get; set; }

		[XmlElement("P_30")]
		public T P_30 { get; set; }

		[XmlElement("P_31")]
		public T P_31 { get; set; }

		[XmlElement("P_32")]
		public T P_32 { get; set; }

		[XmlElement("P_33")]
		public T P_33 { get; set; }

		[XmlElement("P_34")]
		public T P_34 { get; set; }

		[XmlElement("P_35")]
		public T P_35 { get; set; }

		[XmlElement("P_36")]
		public T P_36 { get; set; }

		[XmlElement("P_37")]
		public T P_37 { get; set; }

		[XmlElement("P_38")]
		public T P_38 { get; set; }

		[XmlElement("P_39")]
		public T P_39 { get; set; }

		[XmlElement("P_40")]
		public T P_40 { get; set; }

		[XmlElement("P_41")]
		public T P_41 { get; set; }

		[XmlElement("P_42")]
		public T P_42 { get; set; }

		[XmlElement("P_43")]
		public T P_43 { get; set; }

		[XmlElement("P_44")]
		public T P_44 { get; set; }

		[XmlElement("P_45")]
		public T P_45 { get; set; }

		[XmlElement("P_46")]
		public T P_46 { get; set; }

		[XmlElement("P_47")]
		public T P_47 { get; set; }

		[XmlElement("P_48")]
		public T P_48 { get; set; }

		[XmlElement("P_49")]
		public T P_49 { get; set; }

		[XmlElement("P_50")]
		public T P_50 { get; set; }

		[XmlElement("P_51")]
		public T P_51 { get; set; }

		[XmlElement("P_52")]
		public T P_52 { get; set; }

		[XmlElement("P_53")]
		public T P_53 { get; set; }

		[XmlElement("P_54")]
		public T P_54 { get; set; }

		[XmlElement("P_55")]
		public T P_55 { get; set; }

		[XmlElement("P_56")]
		public T P_56 { get; set; }

		[XmlElement("P_57")]
		public T P_57 { get; set; }

		[XmlElement("P_58")]
		public T P_58 { get; set; }

		[XmlElement("P_59")]
		public T P_59 { get; set; }

		[XmlElement("P_60")]
		public T P_60 { get; set; }

		[XmlElement("P_61")]
		public T P_61 { get; set; }

		[XmlElement("P_62")]
		public T P_62 { get; set; }

		[XmlElement("P_63")]
		public T P_63 { get; set; }

		[XmlElement("P_64")]
		public T P_64 { get; set; }

		[XmlElement("P_65")]
		public T P_65 { get; set; }

		[XmlElement("P_66")]
		public T P_66 { get; set; }

		[XmlElement("P_67")]
		public T P_67 { get; set; }

		[XmlElement("P_68")]
		public T P_68 { get; set; }

		[XmlElement("P_69")]
		public T P_69 { get; set; }

		[XmlElement("P_70")]
		public T P_70 { get; set; }

		[XmlElement("P_71")]
		public T P_71 { get; set; }

		[XmlElement("P_72")]
		public T P_72 { get; set; }

		[XmlElement("P_73")]
		public T P_73 { get; set; }

		[XmlElement("P_74")]
		public T P_74 { get; set; }

		[XmlElement("P_75")]
		public T P_75 { get; set; }

		[XmlElement("P_76")]
		public T P_76 { get; set; }

		[XmlElement("P_77")]
		public T P_77 { get; set; }

		[XmlElement("P_78")]
		public T P_78 { get; set; }

		[XmlElement("P_79")]
		public T P_79 { get; set; }

		[XmlElement("P_80")]
		public T P_80 { get; set; }

		[XmlElement("P_81")]
		public T P_81 { get; set; }

		[XmlElement("P_82")]
		public T P_82 { get; set; }

		[XmlElement("P_83")]
		public T P_83 { get; set; }

		[XmlElement("P_84")]
		public T P_84 { get; set; }

		[XmlElement("P_85")]
		public T P_85 { get; set; }

		[XmlElement("P_86")]
		public T P_86 { get; set; }

		[XmlElement("P_87")]
		public T P_87 { get; set; }

		[XmlElement("P_88")]
		public T P_88 { get; set; }

		/// <summary>
		/// The authorised-person block P_89 to P_96 mixes T with fixed string positions P_90, P_92
		/// and P_94. The whole block is tested only by HasAuthorizedPersonFullName.
		/// </summary>
		[XmlElement("P_89")]
		public T P_89 { get; set; }

		/// <summary>
		/// String regardless of T, so the decimal variant tests it with IsNullOrEmpty rather than
		/// against zero.
		/// </summary>
		[XmlElement("P_90")]
		public string P_90 { get; set; }

		[XmlElement("P_91")]
		public T P_91 { get; set; }

		[XmlElement("P_92")]
		public string P_92 { get; set; }

		[XmlElement("P_93")]
		public T P_93 { get; set; }

		[XmlElement("P_94")]
		public string P_94 { get; set; }

		[XmlElement("P_95")]
		public T P_95 { get; set; }

		[XmlElement("P_96")]
		public T P_96 { get; set; }

		/// <summary>
		/// P_97 to P_106 resume the T-typed positions counted by HasAnyValue.
		/// </summary>
		[XmlElement("P_97")]
		public T P_97 { get; set; }

		[XmlElement("P_98")]
		public T P_98 { get; set; }

		[XmlElement("P_99")]
		public T P_99 { get; set; }

		[XmlElement("P_100")]
		public T P_100 { get; set; }

		[XmlElement("P_101")]
		public T P_101 { get; set; }
		
		[XmlElement("P_102")]
		public T P_102 { get; set; }

		[XmlElement("P_103")]
		public T P_103 { get; set; }

		[XmlElement("P_104")]
		public T P_104 { get; set; }

		[XmlElement("P_105")]
		public T P_105 { get; set; }

		[XmlElement("P_106")]
		public T P_106 { get; set; }

		/// <summary>
		/// P_107_1 to P_107_3 are separate int flags. The declaration treats each as set only when
		/// it equals 1, while HasAnyValue counts any non-zero value.
		/// </summary>
		[XmlElement("P_107_1")]
		public int P_107_1 { get; set; }

		[XmlElement("P_107_2")]
		public int P_107_2 { get; set; }

		[XmlElement("P_107_3")]
		public int P_107_3 { get; set; }

		/// <summary>
		/// Int option read as 1 or 2 by the Position108 flags. Any non-zero value makes HasAnyValue
		/// true.
		/// </summary>
		[XmlElement("P_108")]
		public int P_108 { get; set; }

		/// <summary>
		/// P_109 and P_110 are the last T-typed positions and are included in HasAnyValue.
		/// </summary>
		[XmlElement("P_109")]
		public T P_109 { get; set; }

		[XmlElement("P_110")]
		public T P_110 { get; set; }

		/// <summary>
		/// The base class is not abstract, so an instance created directly always reports no values
		/// from both checks.
		/// </summary>
		public virtual bool HasAnyValue()
		{
			return false;
		}

		public virtual bool HasAuthorizedPersonFullName()
		{
			return false;
		}
	}
}
