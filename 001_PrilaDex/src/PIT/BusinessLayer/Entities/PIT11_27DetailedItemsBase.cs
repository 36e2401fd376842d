/*
 * Defines the shared shape of a declaration's detailed-items block for XmlSerializer, where each
 * property maps to one position element through its XmlElement attribute. The type parameter T
 * sets the value type of most numbered positions, so a derived items class chooses it once. A few
 * positions keep fixed types: P_5, P_10, P_28 and P_96 are integers, and P_82, P_84 and P_86 are
 * strings. The two virtual checks return false here. A declaration gates its name building on
 * checks of these names, so a subclass has to override them before those names can appear.
 */
using System;
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    /// <summary>
    /// Generic over T so that one list of position properties can serve item blocks whose numeric
    /// positions use a different value type; T has no constraint, so any type XmlSerializer can
    /// handle is accepted.
    /// </summary>
    public class PIT11_27DetailedItemsBase<T>
    {
        /// <summary>
        /// Rok podatkowy
        /// </summary>
        [XmlElement("P_5")]
        public Nullable<Int32> P_5 { get; set; }

        /// <summary>
        /// Identyfikator urzędu skarbowego, właściwego ze względu na miejsce zamieszkania albo pobyt podatnika
        /// </summary>
        [XmlElement("P_11")]
        public Int32 P_10 { get; set; }

        /// <summary>
        /// Identyfikator podatnika
        /// </summary>
        [XmlElement("P_28")]
        public Int32 P_28 { get; set; }

        /// <summary>
        /// From here on most positions are of type T, and this class sets no allowed values for
        /// them.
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

        /// <summary>
        /// Imię i nazwisko wystawcy deklaracji będącego:
        /// 1) podatnikiem - w przypadku, gdy deklaracja wypełniana jest i wysyłana przez podatnika,
        /// 2) płatnikiem - w pozostałych przypadkach
        /// </summary>
        [XmlElement("P_82")]
        public string P_82 { get; set; }


        /// <summary>
        /// P_83 sits among the string positions P_82, P_84 and P_86. Those three are left out of
        /// the XML when null, while an empty string yields an empty element.
        /// </summary>
        [XmlElement("P_83")]
        public T P_83 { get; set; }

        /// <summary>
        /// Stanowisko służbowe lub działu księgowości albo działu kadr lub zajmowane inne
        /// </summary>
        [XmlElement("P_84")]
        public string P_84 { get; set; }

        [XmlElement("P_85")]
        public T P_85 { get; set; }

        /// <summary>
        /// Data wypełnienia formularza deklaracji
        /// </summary>
        [XmlElement("P_86")]
        public string P_86 { get; set; }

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

        /// <summary>
        /// P_95 is the last T position before P_96, which is a plain Int32 and so is serialized as
        /// 0 when it has no value.
        /// </summary>
        [XmlElement("P_95")]
        public T P_95 { get; set; }

        /// <summary>
        /// Numer załącznika ORD-ZU, jeżeli załącznik został dołączony do deklaracji
        /// </summary>
        [XmlElement("P_96")]
        public Int32 P_96 { get; set; }

        /// <summary>
        /// A declaration calls a method of this name on its items before it builds the
        /// execution-person name, and it returns an empty string when the result is false. A
        /// subclass that keeps this default therefore never produces that name.
        /// </summary>
        public virtual Boolean HasAnyValue()
        {
            return false;
        }

        /// <summary>
        /// Same pattern for the authorized-person name: while this returns false, the matching
        /// declaration getter falls back to an empty string.
        /// </summary>
        public virtual Boolean HasAuthorizedPersonFullName()
        {
            return false;
        }
    }
}
