/*
 * Defines the form's detailed positions once and leaves the amount type open as T. The same
 * element layout can then be read as decimals or as raw strings by the two derived classes. Option
 * codes (P_5, P_10, P_28, P_89) are int, and P_76, P_78 and P_80 are string whatever T is. The two
 * virtual presence tests return false here, and each derived class overrides them with checks
 * suited to its T.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    /// <summary>
    /// pozcyje szczegółowe formularza PIT-11 %FP ostatecznej deklaracji podatkowej 
    /// </summary>
    public class PIT11_26DetailedItemsBase<T>
    {
        #region P1
        /// <summary>
        /// (5. YYYY) — Właściwe dla rozliczenia podatku 
        /// </summary>
        [XmlElement("P_5")]
        public int? P_5 { get; set; }
        #endregion

        #region P2
        /// <summary>
        /// Rezydencja podatkowa
        /// 1 = rezydent, 2 = nierezydent
        /// </summary>
        [XmlElement("P_11")]
        public int P_10 { get; set; }
        #endregion

        #region P3
        /// <summary>
        /// (28. Y ) — Zaznaczyć pole „Y”, jeżeli za poprzednie lata, o których mowa w art. 34 ust. 6 ustawy, złożona została co najmniej jedna deklaracja albo wniosek
        /// </summary>
        [XmlElement("P_28")]
        public int P_28 { get; set; }
        #endregion

        #region P4
        /// <summary>
        /// First amount position typed as T. P_29 to P_74 and P_83 to P_88 form the group tested by
        /// HasAnyValue. Region labels count entries in sequence (P4 here) and do not match the
        /// element numbers.
        /// </summary>
        [XmlElement("P_29")]
        public T P_29 { get; set; }
        #endregion

        #region P5
        [XmlElement("P_30")]
        public T P_30 { get; set; }
        #endregion
        
        #region P6
        [XmlElement("P_31")]
        public T P_31 { get; set; }
        #endregion
        #region P7
        [XmlElement("P_32")]
        public T P_32 { get; set; }
        #endregion
        #region P8
        [XmlElement("P_33")]
        public T P_33 { get; set; }
        #endregion
        #region P9
        [XmlElement("P_34")]
        public T P_34 { get; set; }
        #endregion
        #region P10
        [XmlElement("P_35")]
        public T P_35 { get; set; }
        #endregion
        #region P11
        [XmlElement("P_36")]
        public T P_36 { get; set; }
        #endregion
        #region P12
        [XmlElement("P_37")]
        public T P_37 { get; set; }
        #endregion
        #region P13
        [XmlElement("P_38")]
        public T P_38 { get; set; }
        #endregion
        #region P14
        [XmlElement("P_39")]
        public T P_39 { get; set; }
        #endregion
        #region P15
        [XmlElement("P_40")]
        public T P_40 { get; set; }
        #endregion
        #region P16
        [XmlElement("P_41")]
        public T P_41 { get; set; }
        #endregion
        #region P17
        [XmlElement("P_42")]
        public T P_42 { get; set; }
        #endregion
        #region P18
        [XmlElement("P_43")]
        public T P_43 { get; set; }
        #endregion
        #region P19
        [XmlElement("P_44")]
        public T P_44 { get; set; }
        #endregion
        #region P20
        [XmlElement("P_45")]
        public T P_45 { get; set; }
        #endregion
        #region P21
        [XmlElement("P_46")]
        public T P_46 { get; set; }
        #endregion
        #region P22
        [XmlElement("P_47")]
        public T P_47 { get; set; }
        #endregion
        #region P23
        [XmlElement("P_48")]
        public T P_48 { get; set; }
        #endregion
        #region P24
        [XmlElement("P_49")]
        public T P_49 { get; set; }
        #endregion
        #region P25
        [XmlElement("P_50")]
        public T P_50 { get; set; }
        #endregion
        #region P26
        [XmlElement("P_51")]
        public T P_51 { get; set; }
        #endregion
        #region P27
        [XmlElement("P_52")]
        public T P_52 { get; set; }
        #endregion
        #region P28
        [XmlElement("P_53")]
        public T P_53 { get; set; }
        #endregion
        #region P29
        [XmlElement("P_54")]
        public T P_54 { get; set; }
        #endregion
        #region P30
        [XmlElement("P_55")]
        public T P_55 { get; set; }
        #endregion
        #region P31
        [XmlElement("P_56")]
        public T P_56 { get; set; }
        #endregion
        #region P32
        [XmlElement("P_57")]
        public T P_57 { get; set; }
        #endregion
        #region P33
        [XmlElement("P_58")]
        public T P_58 { get; set; }
        #endregion
        #region P34
        [XmlElement("P_59")]
        public T P_59 { get; set; }
        #endregion
        #region P35
        [XmlElement("P_60")]
        public T P_60 { get; set; }
        #endregion
        #region P36
        [XmlElement("P_61")]
        public T P_61 { get; set; }
        #endregion
        #region P37
        [XmlElement("P_62")]
        public T P_62 { get; set; }
        #endregion
        #region P38
        [XmlElement("P_63")]
        public T P_63 { get; set; }
        #endregion
        #region P39
        [XmlElement("P_64")]
        public T P_64 { get; set; }
        #endregion
        #region P40
        [XmlElement("P_65")]
        public T P_65 { get; set; }
        #endregion
        #region P41
        [XmlElement("P_66")]
        public T P_66 { get; set; }
        #endregion
        #region P42
        [XmlElement("P_67")]
        public T P_67 { get; set; }
        #endregion
        #region P43
        [XmlElement("P_68")]
        public T P_68 { get; set; }
        #endregion
        #region P44
        [XmlElement("P_69")]
        public T P_69 { get; set; }
        #endregion
        #region P45
        [XmlElement("P_70")]
        public T P_70 { get; set; }
        #endregion
        #region P46
        [XmlElement("P_71")]
        public T P_71 { get; set; }
        #endregion
        #region P47
        [XmlElement("P_72")]
        public T P_72 { get; set; }
        #endregion
        #region P48
        [XmlElement("P_73")]
        public T P_73 { get; set; }
        #endregion
        #region P49
        [XmlElement("P_74")]
        public T P_74 { get; set; }
        #endregion

        #region P50
        /// <summary>
        /// P_75 to P_82 form the group tested by HasAuthorizedPersonFullName, not by HasAnyValue.
        /// </summary>
        [XmlElement("P_75")]
        public T P_75 { get; set; }
        #endregion
        #region P51
        /// <summary>
        /// Stays string for every T, so the decimal subclass tests it with IsNullOrEmpty instead of
        /// comparing it with zero.
        /// </summary>
        [XmlElement("P_76")]
        public string P_76 { get; set; }
        #endregion
        #region P52
        [XmlElement("P_77")]
        public T P_77 { get; set; }
        #endregion
        #region P53
        [XmlElement("P_78")]
        public string P_78 { get; set; }
        #endregion
        #region P54
        [XmlElement("P_79")]
        public T P_79 { get; set; }
        #endregion
        #region P55
        [XmlElement("P_80")]
        public string P_80 { get; set; }
        #endregion
        #region P56
        [XmlElement("P_81")]
        public T P_81 { get; set; }
        #endregion
        #region P57
        [XmlElement("P_82")]
        public T P_82 { get; set; }
        #endregion
        #region P58
        /// <summary>
        /// From P_83 onward the positions are amounts again and belong back in the HasAnyValue
        /// group.
        /// </summary>
        [XmlElement("P_83")]
        public T P_83 { get; set; }
        #endregion
        #region P59
        [XmlElement("P_84")]
        public T P_84 { get; set; }
        #endregion
        #region P60
        [XmlElement("P_85")]
        public T P_85 { get; set; }
        #endregion
        #region P61
        [XmlElement("P_86")]
        public T P_86 { get; set; }
        #endregion
        #region P62
        [XmlElement("P_87")]
        public T P_87 { get; set; }
        #endregion
        #region P63
        /// <summary>
        /// Last position typed as T. P_89 after it is an int option code; the declaration reads 1
        /// and 2 as its two options, and any non-zero value also counts in HasAnyValue.
        /// </summary>
        [XmlElement("P_88")]
        public T P_88 { get; set; }
        #endregion
        #region P64
        /// <summary>
        /// (89. 1) — Zaznaczyć pole „X”, jeżeli dokonano korekty informacji PIT-11.
        /// (89. 2) — Zaznaczyć pole „X”, jeżeli informacja PIT-11 jest składana w związku z otrzymaniem przez płatnika w trakcie roku podatkowego korekty informacji PIT-11 od płatnika, który dokonał wypłaty należności
        /// </summary>
        [XmlElement("P_89")]
        public int P_89 { get; set; }
        #endregion

        /// <summary>
        /// Returns false here; the derived classes replace it, and the declaration's
        /// ExecutionPersonFullName depends on the result.
        /// </summary>
        public virtual bool HasAnyValue()
        {
            return false;
        }
        
        /// <summary>
        /// Also false here; the override decides whether the declaration builds
        /// AuthorizedPersonFullName.
        /// </summary>
        public virtual bool HasAuthorizedPersonFullName()
        {
            return false;
        }
        
    }
}
