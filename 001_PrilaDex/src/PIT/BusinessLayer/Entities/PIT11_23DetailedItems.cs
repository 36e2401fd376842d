/*
 * Maps the detail section of PIT11_23Declaration. It holds three integer option codes (P_10, P_28,
 * P_76), which the declaration turns into flags, and the amounts P_29 to P_75 as decimals. Each
 * XmlElement name equals its property name, so the attributes pin the element names and renaming a
 * property won't change what is read.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class PIT11_23DetailedItems
    {
        /// <summary>
        /// A missing element leaves the int at 0, which matches no option flag in
        /// PIT11_23Declaration. Text that isn't an integer makes deserialization throw, and
        /// CreateDeclaration then returns null.
        /// </summary>
        [XmlElement("P_10")]
        public int P_10 { get; set; }
        [XmlElement("P_28")]
        public int P_28 { get; set; }
        /// <summary>
        /// Amounts are read in XML number format with a dot separator, so 1234.56 parses, while
        /// 1234,56 fails and makes CreateDeclaration return null; a missing amount reads as 0.
        /// </summary>
        [XmlElement("P_29")]
        public decimal P_29 { get; set; }
        [XmlElement("P_30")]
        public decimal P_30 { get; set; }
        [XmlElement("P_31")]
        public decimal P_31 { get; set; }
        [XmlElement("P_32")]
        public decimal P_32 { get; set; }
        [XmlElement("P_33")]
        public decimal P_33 { get; set; }
        [XmlElement("P_34")]
        public decimal P_34 { get; set; }
        [XmlElement("P_35")]
        public decimal P_35 { get; set; }
        [XmlElement("P_36")]
        public decimal P_36 { get; set; }
        [XmlElement("P_37")]
        public decimal P_37 { get; set; }
        [XmlElement("P_38")]
        public decimal P_38 { get; set; }
        [XmlElement("P_39")]
        public decimal P_39 { get; set; }
        [XmlElement("P_40")]
        public decimal P_40 { get; set; }
        [XmlElement("P_41")]
        public decimal P_41 { get; set; }
        [XmlElement("P_42")]
        public decimal P_42 { get; set; }
        [XmlElement("P_43")]
        public decimal P_43 { get; set; }
        [XmlElement("P_44")]
        public decimal P_44 { get; set; }
        [XmlElement("P_45")]
        public decimal P_45 { get; set; }
        [XmlElement("P_46")]
        public decimal P_46 { get; set; }
        [XmlElement("P_47")]
        public decimal P_47 { get; set; }
        [XmlElement("P_48")]
        public decimal P_48 { get; set; }
        [XmlElement("P_49")]
        public decimal P_49 { get; set; }
        [XmlElement("P_50")]
        public decimal P_50 { get; set; }
        [XmlElement("P_51")]
        public decimal P_51 { get; set; }
        [XmlElement("P_52")]
        public decimal P_52 { get; set; }
        [XmlElement("P_53")]
        public decimal P_53 { get; set; }
        [XmlElement("P_54")]
        public decimal P_54 { get; set; }
        [XmlElement("P_55")]
        public decimal P_55 { get; set; }
        [XmlElement("P_56")]
        public decimal P_56 { get; set; }
        [XmlElement("P_57")]
        public decimal P_57 { get; set; }
        [XmlElement("P_58")]
        public decimal P_58 { get; set; }
        [XmlElement("P_59")]
        public decimal P_59 { get; set; }
        [XmlElement("P_60")]
        public decimal P_60 { get; set; }
        [XmlElement("P_61")]
        public decimal P_61 { get; set; }
        [XmlElement("P_62")]
        public decimal P_62 { get; set; }
        [XmlElement("P_63")]
        public decimal P_63 { get; set; }
        [XmlElement("P_64")]
        public decimal P_64 { get; set; }
        [XmlElement("P_65")]
        public decimal P_65 { get; set; }
        [XmlElement("P_66")]
        public decimal P_66 { get; set; }
        [XmlElement("P_67")]
        public decimal P_67 { get; set; }
        [XmlElement("P_68")]
        public decimal P_68 { get; set; }
        [XmlElement("P_69")]
        public decimal P_69 { get; set; }
        [XmlElement("P_70")]
        public decimal P_70 { get; set; }
        [XmlElement("P_71")]
        public decimal P_71 { get; set; }
        [XmlElement("P_72")]
        public decimal P_72 { get; set; }
        [XmlElement("P_73")]
        public decimal P_73 { get; set; }
        [XmlElement("P_74")]
        public decimal P_74 { get; set; }
        [XmlElement("P_75")]
        public decimal P_75 { get; set; }
        /// <summary>
        /// The second option code in this section, read by Position76Option1 and Position76Option2.
        /// </summary>
        [XmlElement("P_76")]
        public int P_76 { get; set; }
    }
}
