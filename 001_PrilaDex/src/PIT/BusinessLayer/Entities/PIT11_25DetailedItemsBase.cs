/*
 * Holds the detailed-items section of a PIT-11 form as an XML-serializable set of P_n properties.
 * Each property is written under an element of the same name, except P_10, whose element is P_11.
 * Most positions use the type parameter T, so the caller picks their element type. P_5, P_10, P_28
 * and P_89 are integer codes, and P_76, P_78 and P_80 are always strings. Both virtual checks
 * answer false here, so declaration text gated on them stays empty unless a derived type overrides
 * them.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    /// <summary>
    /// T has no constraint, so it only needs to be a type the serializer can write. Value-type
    /// properties are always emitted, including the int codes and T when T is a value type. Null
    /// strings and null reference-type T values are left out of the XML.
    /// </summary>
    public class PIT11_25DetailedItemsBase<T>
    {
        /// <summary>
        /// Nullable, so it can be absent. The declaration turns a positive value into a two-digit
        /// file-name suffix and treats null, zero or a negative value as no suffix.
        /// </summary>
        [XmlElement("P_5")]
        public int? P_5 { get; set; }
        /// <summary>
        /// Wpisz odpowiednio 1 dla osoby
        /// mającej miejsce zamieszkania na terytorium Rzeczpospolitej Polskiej lub 2 dla osoby niemającej miejsca
        /// zamieszkania </summary>
        [XmlElement("P_11")]
        public int P_10 { get; set; }
        /// <summary>
        /// Choice code read by Position28Option1 to Position28Option4 as 1 to 4. The default 0
        /// selects none of them.
        /// </summary>
        [XmlElement("P_28")]
        public int P_28 { get; set; }
        /// <summary>
        /// From here most positions share the type T. Changing the type argument changes how all of
        /// them serialize at once.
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
        /// <summary>
        /// P_76, P_78 and P_80 are typed as string rather than T, between the T positions P_77 and
        /// P_79. These three keep text content whatever type argument is used.
        /// </summary>
        [XmlElement("P_76")]
        public string P_76 { get; set; }
        [XmlElement("P_77")]
        public T P_77 { get; set; }
        [XmlElement("P_78")]
        public string P_78 { get; set; }
        [XmlElement("P_79")]
        public T P_79 { get; set; }
        [XmlElement("P_80")]
        public string P_80 { get; set; }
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
        /// Code read by Position89Option1 and Position89Option2 as 1 or 2. Any other value,
        /// including the default 0, matches neither.
        /// </summary>
        [XmlElement("P_89")]
        public int P_89 { get; set; }
        /// <summary>
        /// The base answer is false. The declaration's ExecutionPersonFullName therefore returns
        /// empty for any items object that does not override this.
        /// </summary>
        public virtual bool HasAnyValue()
        {
            return false;
        }

        /// <summary>
        /// The base answer is false. The declaration's AuthorizedPersonFullName therefore returns
        /// empty unless a derived type overrides this.
        /// </summary>
        public virtual bool HasAuthorizedPersonFullName()
        {
            return false;
        }
    }
}
