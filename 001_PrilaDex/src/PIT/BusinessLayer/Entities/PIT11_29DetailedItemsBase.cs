/*
 * A generic base model for the detailed items of a PIT-11/29 form, read and written by
 * XmlSerializer as elements P_5 to P_123. T sets the type of most fields. P_5, P_11, P_28, P_99,
 * P_101, P_103 and P_118 to P_121 have fixed types instead, so they keep the same shape whatever T
 * is. The two check methods return false here. The derived PIT11_29DetailedItemsNames class uses T
 * = string and overrides both, testing which fields are filled.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    /// <summary>
    /// T must be a type XmlSerializer can handle. With a reference type such as string, a null
    /// field is left out of the XML, while a value type always writes its default.
    /// </summary>
    public class PIT11_29DetailedItemsBase<T>
    {
        #region properties
        /// <summary>
        /// Nullable, so unlike P_11 and P_28 it can hold "no value" rather than defaulting to 0.
        /// </summary>
        [XmlElement("P_5")]
        public int? P_5 { get; set; }
        /// <summary>
        /// P_11 and P_28 are plain int whatever T is, so they default to 0 and are always written;
        /// HasAnyValue in the derived class does not look at them.
        /// </summary>
        [XmlElement("P_11")]
        public int P_11 { get; set; }
        [XmlElement("P_28")]
        public int P_28 { get; set; }
        /// <summary>
        /// P_29 to P_48 are one group for the derived HasAnyValue, which counts the group as filled
        /// when any one of them is non-empty.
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
        [XmlElement("P_89")]
        public T P_89 { get; set; }
        [XmlElement("P_90")]
        public T P_90 { get; set; }
        [XmlElement("P_91")]
        public T P_91 { get; set; }
        [XmlElement("P_92")]
        public T P_92 { get; set; }
        [XmlElement("P_93")]
        public T P_93 { get; set; }
        [XmlElement("P_94")]
        public T P_94 { get; set; }
        [XmlElement("P_95")]
        public T P_95 { get; set; }
        [XmlElement("P_96")]
        public T P_96 { get; set; }
        [XmlElement("P_97")]
        public T P_97 { get; set; }
        [XmlElement("P_98")]
        public T P_98 { get; set; }
        /// <summary>
        /// P_99, P_101 and P_103 are string even when T is not, so code that treats every field as
        /// T must handle these three separately.
        /// </summary>
        [XmlElement("P_99")]
        public string P_99 { get; set; } /* Imię pierwsze */
        [XmlElement("P_100")]
        public T P_100 { get; set; }
        [XmlElement("P_101")]
        public string P_101 { get; set; } /* Nazwisko */
        [XmlElement("P_102")]
        public T P_102 { get; set; }
        [XmlElement("P_103")]
        public string P_103 { get; set; } /* Data urodzenia */
        [XmlElement("P_104")]
        public T P_104 { get; set; }
        [XmlElement("P_105")]
        public T P_105 { get; set; }
        [XmlElement("P_106")]
        public T P_106 { get; set; }
        [XmlElement("P_107")]
        public T P_107 { get; set; }
        [XmlElement("P_108")]
        public T P_108 { get; set; }
        [XmlElement("P_109")]
        public T P_109 { get; set; }
        [XmlElement("P_110")]
        public T P_110 { get; set; }
        [XmlElement("P_111")]
        public T P_111 { get; set; }
        [XmlElement("P_112")]
        public T P_112 { get; set; }
        [XmlElement("P_113")]
        public T P_113 { get; set; }
        [XmlElement("P_114")]
        public T P_114 { get; set; }
        [XmlElement("P_115")]
        public T P_115 { get; set; }
        [XmlElement("P_116")]
        public T P_116 { get; set; }
        [XmlElement("P_117")]
        public T P_117 { get; set; }
        /// <summary>
        /// P_118 to P_121 are int whatever T is; the derived HasAnyValue counts each one as set
        /// only when it is not 0.
        /// </summary>
        [XmlElement("P_118")]
        public int P_118 { get; set; }
        [XmlElement("P_119")]
        public int P_119 { get; set; }
        [XmlElement("P_120")]
        public int P_120 { get; set; }
        [XmlElement("P_121")]
        public int P_121 { get; set; }
        [XmlElement("P_122")]
        public T P_122 { get; set; }
        [XmlElement("P_123")]
        public T P_123 { get; set; }
        #endregion

        /// <summary>
        /// The base always answers false; a subclass for a given T must override it to say whether
        /// any field carries data.
        /// </summary>
        public virtual bool HasAnyValue()
        {
            return false;
        }

        /// <summary>
        /// The base always answers false; the string subclass returns true when any of P_98 to
        /// P_105 is non-empty.
        /// </summary>
        public virtual bool HasAuthorizedPersonFullName()
        {
            return false;
        }
    }   
}
