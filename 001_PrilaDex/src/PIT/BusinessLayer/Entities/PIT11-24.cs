/*
 * Maps a declaration XML document onto objects for XmlSerializer: a root with two subject blocks,
 * a block of numbered items, an instruction text and optional attachments. GetOverridesAttributes
 * supplies overrides that put the child elements of shared person, firm and address types into the
 * separate namespace held in etdSchemaXML. Read-only properties read the numbered items to decide
 * whether the executor and authorized-person name strings are built, and to turn coded integer
 * items into flags. Setter methods push print-only values into the Subject2 person and address
 * objects, and CheckNipValue clears one exact NIP value. Most members assume Subject2 and
 * PozycjeSzczegolowe are non-null.
 */
using PrilaDex.Payroll.Common;
using PrilaDex.Payroll.Common.Interfaces;
using PrilaDex.Payroll.Process;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    /// <summary>
    /// Root element of the document; its own elements use the root namespace, while the override
    /// set below moves members of the shared subject types into the namespace held in etdSchemaXML.
    /// </summary>
    [XmlRoot("Deklaracja", Namespace = "http://crd.gov.pl/wzor/2018/12/06/6319/")]
    public class PIT11_24Declaration : Declaration<PIT11_24Declaration>
    {
        #region IXmlSerializable attribution

        /// <summary>
        /// Builds one override entry per type and member pair, each giving the member an element of
        /// the same name but in the etdSchemaXML namespace, so the serializer uses this namespace
        /// instead of the attributes declared on those shared types.
        /// </summary>
        public override XmlAttributeOverrides GetOverridesAttributes()
        {
            var xmlAttributeOverrides = new XmlAttributeOverrides();
            var attrs = new XmlAttributes();

            // Every block follows the same three steps: make an element attribute, name it after
            // the member, and set the namespace read from the instance field.
            var el = new XmlElementAttribute();
            el.ElementName = "PelnaNazwa";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            xmlAttributeOverrides.Add(typeof(IdentifierOfNonPhysicalPerson), "PelnaNazwa", attrs);

            // A fresh XmlAttributes is created for each entry; reusing the previous one would also
            // carry the earlier element into this member's XmlElements list.
            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "NIP";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            xmlAttributeOverrides.Add(typeof(IdentifierOfNonPhysicalPerson), "NIP", attrs);

            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "REGON";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            xmlAttributeOverrides.Add(typeof(IdentifierOfNonPhysicalPerson), "REGON", attrs);

            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "AdresPol";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            xmlAttributeOverrides.Add(typeof(Address), "AdresPol", attrs);

            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "AdresZagr";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            xmlAttributeOverrides.Add(typeof(Address), "AdresZagr", attrs);

            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "OsobaFizyczna";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            // OsobaFizyczna and OsobaNiefizyczna are the two alternative child elements of the
            // Subject1 type, and both get the same namespace.
            xmlAttributeOverrides.Add(typeof(AnySubjectWithoutAddress2), "OsobaFizyczna", attrs);

            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "NIP";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            // IdentifierOfPhysicalPerson2 gets NIP, first name, surname and birth date, while
            // IdentifierOfPhysicalPerson1 further down gets PESEL as well.
            xmlAttributeOverrides.Add(typeof(IdentifierOfPhysicalPerson2), "NIP", attrs);

            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "ImiePierwsze";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            xmlAttributeOverrides.Add(typeof(IdentifierOfPhysicalPerson2), "ImiePierwsze", attrs);

            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "Nazwisko";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            xmlAttributeOverrides.Add(typeof(IdentifierOfPhysicalPerson2), "Nazwisko", attrs);

            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "DataUrodzenia";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            xmlAttributeOverrides.Add(typeof(IdentifierOfPhysicalPerson2), "DataUrodzenia", attrs);

            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "OsobaNiefizyczna";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            xmlAttributeOverrides.Add(typeof(AnySubjectWithoutAddress2), "OsobaNiefizyczna", attrs);

            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "NIP";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            xmlAttributeOverrides.Add(typeof(IdentifierOfPhysicalPerson1), "NIP", attrs);

            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "PESEL";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            xmlAttributeOverrides.Add(typeof(IdentifierOfPhysicalPerson1), "PESEL", attrs);

            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "ImiePierwsze";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            xmlAttributeOverrides.Add(typeof(IdentifierOfPhysicalPerson1), "ImiePierwsze", attrs);

            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "Nazwisko";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            xmlAttributeOverrides.Add(typeof(IdentifierOfPhysicalPerson1), "Nazwisko", attrs);

            attrs = new XmlAttributes();
            el = new XmlElementAttribute();
            el.ElementName = "DataUrodzenia";
            el.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(el);
            xmlAttributeOverrides.Add(typeof(IdentifierOfPhysicalPerson1), "DataUrodzenia", attrs);

            // A new overrides object is built on every call, so callers get no shared state
            // between serializers.
            return xmlAttributeOverrides;
        }

        #endregion

        #region ExecutionPersonFullName
        /// <summary>
        /// Yields the executor's display text only when at least one amount in P_29 to P_73 or P_82
        /// to P_84 is non-zero; P_74 to P_81 are left out here and feed AuthorizedPersonFullName
        /// instead.
        /// </summary>
        public override string ExecutionPersonFullName
        {
            get
            {
                // Throws if PozycjeSzczegolowe is null; int and decimal items that were absent
                // from the XML stay at zero, so a zero here counts as not filled.
                if (PozycjeSzczegolowe.P_29 != decimal.Zero ||
                    PozycjeSzczegolowe.P_30 != decimal.Zero ||
                    PozycjeSzczegolowe.P_31 != decimal.Zero ||
                    PozycjeSzczegolowe.P_32 != decimal.Zero ||
                    PozycjeSzczegolowe.P_33 != decimal.Zero ||
                    PozycjeSzczegolowe.P_34 != decimal.Zero ||
                    PozycjeSzczegolowe.P_35 != decimal.Zero ||
                    PozycjeSzczegolowe.P_36 != decimal.Zero ||
                    PozycjeSzczegolowe.P_37 != decimal.Zero ||
                    PozycjeSzczegolowe.P_38 != decimal.Zero ||
                    PozycjeSzczegolowe.P_39 != decimal.Zero ||
                    PozycjeSzczegolowe.P_40 != decimal.Zero ||
                    PozycjeSzczegolowe.P_41 != decimal.Zero ||
                    PozycjeSzczegolowe.P_42 != decimal.Zero ||
                    PozycjeSzczegolowe.P_43 != decimal.Zero ||
                    PozycjeSzczegolowe.P_44 != decimal.Zero ||
                    PozycjeSzczegolowe.P_45 != decimal.Zero ||
                    PozycjeSzczegolowe.P_46 != decimal.Zero ||
                    PozycjeSzczegolowe.P_47 != decimal.Zero ||
                    PozycjeSzczegolowe.P_48 != decimal.Zero ||
                    PozycjeSzczegolowe.P_49 != decimal.Zero ||
                    PozycjeSzczegolowe.P_50 != decimal.Zero ||
                    PozycjeSzczegolowe.P_51 != decimal.Zero ||
                    PozycjeSzczegolowe.P_52 != decimal.Zero ||
                    PozycjeSzczegolowe.P_53 != decimal.Zero ||
                    PozycjeSzczegolowe.P_54 != decimal.Zero ||
                    PozycjeSzczegolowe.P_55 != decimal.Zero ||
                    PozycjeSzczegolowe.P_56 != decimal.Zero ||
                    PozycjeSzczegolowe.P_57 != decimal.Zero ||
                    PozycjeSzczegolowe.P_58 != decimal.Zero ||
                    PozycjeSzczegolowe.P_59 != decimal.Zero ||
                    PozycjeSzczegolowe.P_60 != decimal.Zero ||
                    PozycjeSzczegolowe.P_61 != decimal.Zero ||
                    PozycjeSzczegolowe.P_62 != decimal.Zero ||
                    PozycjeSzczegolowe.P_63 != decimal.Zero ||
                    PozycjeSzczegolowe.P_64 != decimal.Zero ||
                    PozycjeSzczegolowe.P_65 != decimal.Zero ||
                    PozycjeSzczegolowe.P_66 != decimal.Zero ||
                    PozycjeSzczegolowe.P_67 != decimal.Zero ||
                    PozycjeSzczegolowe.P_68 != decimal.Zero ||
                    PozycjeSzczegolowe.P_69 != decimal.Zero ||
                    PozycjeSzczegolowe.P_70 != decimal.Zero ||
                    PozycjeSzczegolowe.P_71 != decimal.Zero ||
                    PozycjeSzczegolowe.P_72 != decimal.Zero ||
                    PozycjeSzczegolowe.P_73 != decimal.Zero ||
                    PozycjeSzczegolowe.P_82 != decimal.Zero ||
                    PozycjeSzczegolowe.P_83 != decimal.Zero ||
                    PozycjeSzczegolowe.P_84 != decimal.Zero)
                {
                    // Parts are joined as "name surname, position", and separators are only added
                    // once some text is already present.
                    var strBuild = new StringBuilder();

                    if (!string.IsNullOrEmpty(ExecutionPersonName))
                    {
                        strBuild.Append(ExecutionPersonName);
                    }

                    if (!string.IsNullOrEmpty(ExecutionPersonSurname))
                    {
                        // Example: name empty, surname "Y", position "Z" gives "Y, Z"; name "X",
                        // surname "Y", position empty gives "X Y"; all three empty gives an empty
                        // string even though some amount is non-zero.
                        if (strBuild.Length > 0)
                        {
                            strBuild.Append(" ");
                        }
                        strBuild.Append(ExecutionPersonSurname);
                    }

                    if (!string.IsNullOrEmpty(ExecutionPersonWorkPosition))
                    {
                        if (strBuild.Length > 0)
                        {
                            strBuild.Append(", ");
                        }
                        strBuild.Append(ExecutionPersonWorkPosition);
                    }
                    return strBuild.ToString();
                }
                else
                {
                    // No amount filled means the name is hidden entirely, whatever name fields are
                    // set.
                    return string.Empty;
                }
            }
        }
        #endregion

        #region AuthorizedPersonFullName
        /// <summary>
        /// Same join rule as ExecutionPersonFullName but over the authorized-person fields, shown
        /// only when this item group holds any data.
        /// </summary>
        public override string AuthorizedPersonFullName
        {
            get
            {
                // The group mixes types: P_74, P_76, P_78, P_80 and P_81 are amounts tested
                // against zero, while P_75, P_77 and P_79 are strings tested for null or empty.
                if (PozycjeSzczegolowe.P_74 != decimal.Zero ||
                    PozycjeSzczegolowe.P_76 != decimal.Zero ||
                    PozycjeSzczegolowe.P_78 != decimal.Zero ||
                    PozycjeSzczegolowe.P_80 != decimal.Zero ||
                    PozycjeSzczegolowe.P_81 != decimal.Zero ||
                    !string.IsNullOrEmpty(PozycjeSzczegolowe.P_75) ||
                    !string.IsNullOrEmpty(PozycjeSzczegolowe.P_77) ||
                    !string.IsNullOrEmpty(PozycjeSzczegolowe.P_79))
                {
                    // Example: first name "X", surname empty, position "Z" gives "X, Z".
                    var strBuild = new StringBuilder();

                    if (!string.IsNullOrEmpty(AuthorizedPersonFirstName))
                    {
                        strBuild.Append(AuthorizedPersonFirstName);
                    }

                    if (!string.IsNullOrEmpty(AuthorizedPersonSurname))
                    {
                        if (strBuild.Length > 0)
                        {
                            strBuild.Append(" ");
                        }
                        strBuild.Append(AuthorizedPersonSurname);
                    }

                    if (!string.IsNullOrEmpty(AuthorizedPersonWorkPosition))
                    {
                        if (strBuild.Length > 0)
                        {
                            strBuild.Append(", ");
                        }
                        strBuild.Append(AuthorizedPersonWorkPosition);
                    }

                    return strBuild.ToString();
                }
                else
                {
                    return string.Empty;
                }

            }
        }
        #endregion

        /// <summary>
        /// Subject1 can hold either a physical or a non-physical person, and
        /// Subject1FullNameOrSurname and Subject1ShortNameOrFirstName pick between them.
        /// </summary>
        [XmlElement("Podmiot1")]
        public AnySubjectWithoutAddress2 Subject1 { get; set; }
        [XmlElement("Podmiot2")]
        public IdentifierOfPhysicalPersonWithResidenceAddress Subject2 { get; set; }
        [XmlElement("PozycjeSzczegolowe")]
        public PIT11_24DetailedItems PozycjeSzczegolowe { get; set; }
        [XmlElement("Pouczenie")]
        public string Instruction { get; set; }
        [XmlElement("Zalaczniki")]
        public PIT11Attachments Attachments { get; set; }

        /// <summary>
        /// Second subject: the person identifier together with a Polish residence address; the
        /// setters below write print-only values into both parts.
        /// </summary>
        public class IdentifierOfPhysicalPersonWithResidenceAddress
        {
            [XmlElement("OsobaFizyczna")]
            public IdentifierOfPhysicalPerson1 OsobaFizyczna { get; set; }
            [XmlElement("AdresZamieszkania")]
            public PolishAddress AdresZamieszkania { get; set; }
        }

        /// <summary>
        /// Container for optional attachments; a missing element leaves ORDZUAttachment null.
        /// </summary>
        public class PIT11Attachments
        {
            /// <summary>
            /// This element uses its own namespace, separate from both the root namespace and
            /// etdSchemaXML.
            /// </summary>
            [XmlElement("Zalacznik_ORD-ZU", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/08/24/eD/ORDZU/")]
            public ORDZUAttachment ORDZUAttachment { get; set; }

            /// <summary>
            /// Get-only, so XmlSerializer does not write it; it only reports whether the attachment
            /// was present.
            /// </summary>
            public bool IsORDZUAttachment { get { return this.ORDZUAttachment != null; } }
        }

        #region Methods
        /// <summary>
        /// Requires Subject2 and its OsobaFizyczna to be non-null, or it throws; the same holds for
        /// GetSurName, SetForeginID and SetCountryOfForeginID.
        /// </summary>
        public override string GetFirstName()
        {
            return Subject2.OsobaFizyczna.ImiePierwsze;
        }

        public override string GetSurName()
        {
            return Subject2.OsobaFizyczna.Nazwisko;
        }

        /// <summary>
        /// Requires Subject2.AdresZamieszkania to be non-null; the value only goes into a print
        /// field of the address.
        /// </summary>
        public override void SetCountryToPrint(string countryToPrint)
        {
            Subject2.AdresZamieszkania.CountryCodeStringPrinting = countryToPrint;
        }

        /// <summary>
        /// Returns the firm's full name for a non-physical person, the surname for a physical one,
        /// and an empty string if neither flag is set.
        /// </summary>
        public string Subject1FullNameOrSurname
        {
            get
            {
                // The non-physical check comes first, so if both flags were true the firm branch
                // wins; Subject1 itself must be non-null.
                if (Subject1.IsNonPhysicalPerson)
                {
                    return Subject1.OsobaNiefizyczna.PelnaNazwa;
                }
                else
                    if (Subject1.IsPhysicalPerson)
                {
                    return Subject1.OsobaFizyczna.Nazwisko;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Pairs with Subject1FullNameOrSurname: firm short name versus first name, with an empty
        /// string if neither flag is set.
        /// </summary>
        public string Subject1ShortNameOrFirstName
        {
            get
            {
                if (Subject1.IsNonPhysicalPerson)
                {
                    // Reads the inherited FirmShortName rather than any field of Subject1.
                    return this.FirmShortName;
                }
                else
                    if (Subject1.IsPhysicalPerson)
                {
                    return Subject1.OsobaFizyczna.ImiePierwsze;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Stores the passed text in a print-only field of the Subject2 person.
        /// </summary>
        public override void SetForeginID(string foreginID)
        {
            Subject2.OsobaFizyczna.KindOfIdentityNumberStringPrinting = foreginID;
        }

        public override void SetCountryOfForeginID(string countryOfForeginID)
        {
            Subject2.OsobaFizyczna.CountryCodeIdentityIssueStringPrinting = countryOfForeginID;
        }

        /// <summary>
        /// Unlike the other setters, this one checks each level for null and does nothing if
        /// Subject2 or its person is missing.
        /// </summary>
        public override void CheckNipValue()
        {
            // Only this exact ten-character string is cleared; any other value, including null or
            // an empty string, is kept unchanged.
            if (this.Subject2 != null &&
                this.Subject2.OsobaFizyczna != null &&
                string.Equals(this.Subject2.OsobaFizyczna.NIP, "9999999999"))
            {
                this.Subject2.OsobaFizyczna.NIP = string.Empty;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Read by GetOverridesAttributes, so it has to hold the namespace before overrides are
        /// built; the field initializer sets it before any constructor body runs.
        /// </summary>
        public string etdSchemaXML = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/08/24/eD/DefinicjeTypy/";
        #endregion

        /// <summary>
        /// P_10 is a coded choice: 1 and 2 each set one flag, and any other value, such as the zero
        /// left when the element is absent, makes both false.
        /// </summary>
        public bool TaxpayerIsResident => PozycjeSzczegolowe.P_10 == 1;
        public bool TaxpayerIsNonResident => PozycjeSzczegolowe.P_10 == 2;

        /// <summary>
        /// Exactly one of these four is true when P_28 is between 1 and 4; for any other value all
        /// four are false.
        /// </summary>
        public bool Position28Option1 => PozycjeSzczegolowe.P_28 == 1;
        public bool Position28Option2 => PozycjeSzczegolowe.P_28 == 2;
        public bool Position28Option3 => PozycjeSzczegolowe.P_28 == 3;
        public bool Position28Option4 => PozycjeSzczegolowe.P_28 == 4;

        /// <summary>
        /// Same pattern for P_85: 1 or 2 sets one flag, and anything else sets neither.
        /// </summary>
        public bool Position85Option1 => PozycjeSzczegolowe.P_85 == 1;
        public bool Position85Option2 => PozycjeSzczegolowe.P_85 == 2;

    }

    /// <summary>
    /// Named list type so a collection of declarations can be passed and serialized as one concrete
    /// class.
    /// </summary>
    public class PIT11_24DeclarationList : List<PIT11_24Declaration>
    {
    }

    /// <summary>
    /// Holds the numbered items of the declaration; P_10, P_28 and P_85 are integer codes, P_75,
    /// P_77 and P_79 are strings, and the rest are decimal amounts.
    /// </summary>
    public class PIT11_24DetailedItems
    {
        /// <summary>
        /// Value-type items are always written when serializing, even if zero, and an absent
        /// element reads back as zero; null strings are left out instead.
        /// </summary>
        [XmlElement("P_10")]
        public int P_10 { get; set; }
        [XmlElement("P_28")]
        public int P_28 { get; set; }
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
        /// <summary>
        /// One of the three string items, so the AuthorizedPersonFullName test treats it as filled
        /// when non-empty rather than non-zero.
        /// </summary>
        [XmlElement("P_75")]
        public string P_75 { get; set; }
        [XmlElement("P_76")]
        public decimal P_76 { get; set; }
        [XmlElement("P_77")]
        public string P_77 { get; set; }
        [XmlElement("P_78")]
        public decimal P_78 { get; set; }
        [XmlElement("P_79")]
        public string P_79 { get; set; }
        [XmlElement("P_80")]
        public decimal P_80 { get; set; }
        [XmlElement("P_81")]
        public decimal P_81 { get; set; }
        [XmlElement("P_82")]
        public decimal P_82 { get; set; }
        [XmlElement("P_83")]
        public decimal P_83 { get; set; }
        [XmlElement("P_84")]
        public decimal P_84 { get; set; }
        /// <summary>
        /// Read only through Position85Option1 and Position85Option2.
        /// </summary>
        [XmlElement("P_85")]
        public int P_85 { get; set; }
    }
}
