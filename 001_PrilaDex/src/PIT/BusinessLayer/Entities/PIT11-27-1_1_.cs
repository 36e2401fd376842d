/*
 * Numeric counterpart of PIT11_27DeclarationFieldNames: the same Deklaracja root and namespace,
 * but PozycjeSzczegolowe is a PIT11_27DetailedItems whose positions are mostly decimals.
 * GetOverridesAttributes builds the same fifteen element mappings from the two namespace fields.
 * The helpers follow the same rules: signer names gated by the detailed-item checks, an underscore
 * suffix from P_5, subject names chosen by subject kind, and code flags for P_10, P_28 and P_96.
 * The setters of Subject1 and of the residence address clear their Specified flags on every
 * assignment, and most helpers dereference Subject1, Subject2 or PozycjeSzczegolowe without null
 * checks.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    /// <summary>
    /// The root element uses the same URI as tnsSchemaXML.
    /// </summary>
    [XmlRoot("Deklaracja", Namespace = "http://crd.gov.pl/wzor/2021/03/04/10477/")]
    public class PIT11_27Declaration : Declaration<PIT11_27Declaration>
    {
        /// <summary>
        /// Namespace for the address and physical-person identifier members in the overrides; it is
        /// read when GetOverridesAttributes runs.
        /// </summary>
        public string etdSchemaXML = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2020/07/06/eD/DefinicjeTypy/";
        /// <summary>
        /// Namespace for the subject-choice members and the non-physical-person name and NIP in the
        /// overrides.
        /// </summary>
        public string tnsSchemaXML = "http://crd.gov.pl/wzor/2021/03/04/10477/";

        /// <summary>
        /// Returns a new overrides object per call. Each of the fifteen (type, member) pairs is
        /// registered once, because a repeated pair makes Add throw InvalidOperationException.
        /// These settings replace any XML attributes declared on those members when a serializer is
        /// built with them.
        /// </summary>
        public override System.Xml.Serialization.XmlAttributeOverrides GetOverridesAttributes()
        {
            System.Xml.Serialization.XmlAttributeOverrides overrides = new System.Xml.Serialization.XmlAttributeOverrides();
            System.Xml.Serialization.XmlAttributes attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrPelnaNazwa = new XmlElementAttribute();
            xmlElementAttrPelnaNazwa.ElementName = "PelnaNazwa";
            xmlElementAttrPelnaNazwa.Namespace = tnsSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrPelnaNazwa);
            overrides.Add(typeof(IdentifierOfNonPhysicalPerson), "PelnaNazwa", attrs);

            // Replaced with a new instance before each Add, since the overrides object keeps the
            // instance it receives.
            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrNIPNP = new XmlElementAttribute();
            xmlElementAttrNIPNP.ElementName = "NIP";
            xmlElementAttrNIPNP.Namespace = tnsSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrNIPNP);
            // NIP of a non-physical person goes into tns, while the physical-person NIP mappings
            // below use etd.
            overrides.Add(typeof(IdentifierOfNonPhysicalPerson), "NIP", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrAdresPol = new XmlElementAttribute();
            xmlElementAttrAdresPol.ElementName = "AdresPol";
            xmlElementAttrAdresPol.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrAdresPol);
            overrides.Add(typeof(Address), "AdresPol", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrAdresZagr = new XmlElementAttribute();
            xmlElementAttrAdresZagr.ElementName = "AdresZagr";
            xmlElementAttrAdresZagr.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrAdresZagr);
            overrides.Add(typeof(Address), "AdresZagr", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrOsobaFizyczna = new XmlElementAttribute();
            xmlElementAttrOsobaFizyczna.ElementName = "OsobaFizyczna";
            xmlElementAttrOsobaFizyczna.Namespace = tnsSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrOsobaFizyczna);
            // Both subject-choice members of AnySubjectWithoutAddress2, OsobaFizyczna here and
            // OsobaNiefizyczna below, are placed in tns.
            overrides.Add(typeof(AnySubjectWithoutAddress2), "OsobaFizyczna", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrNIP2 = new XmlElementAttribute();
            xmlElementAttrNIP2.ElementName = "NIP";
            xmlElementAttrNIP2.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrNIP2);
            overrides.Add(typeof(IdentifierOfPhysicalPerson2), "NIP", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrImiePierwszeP2 = new XmlElementAttribute();
            xmlElementAttrImiePierwszeP2.ElementName = "ImiePierwsze";
            xmlElementAttrImiePierwszeP2.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrImiePierwszeP2);
            overrides.Add(typeof(IdentifierOfPhysicalPerson2), "ImiePierwsze", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrNazwiskoP2 = new XmlElementAttribute();
            xmlElementAttrNazwiskoP2.ElementName = "Nazwisko";
            xmlElementAttrNazwiskoP2.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrNazwiskoP2);
            overrides.Add(typeof(IdentifierOfPhysicalPerson2), "Nazwisko", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrDataUrodzeniaP2 = new XmlElementAttribute();
            xmlElementAttrDataUrodzeniaP2.ElementName = "DataUrodzenia";
            xmlElementAttrDataUrodzeniaP2.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrDataUrodzeniaP2);
            overrides.Add(typeof(IdentifierOfPhysicalPerson2), "DataUrodzenia", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrOsobaNiefizyczna = new XmlElementAttribute();
            xmlElementAttrOsobaNiefizyczna.ElementName = "OsobaNiefizyczna";
            xmlElementAttrOsobaNiefizyczna.Namespace = tnsSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrOsobaNiefizyczna);
            overrides.Add(typeof(AnySubjectWithoutAddress2), "OsobaNiefizyczna", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrNIPP1 = new XmlElementAttribute();
            xmlElementAttrNIPP1.ElementName = "NIP";
            xmlElementAttrNIPP1.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrNIPP1);
            // The IdentifierOfPhysicalPerson1 mappings shape Subject2.OsobaFizyczna, including a
            // PESEL element that the other physical-person type does not get.
            overrides.Add(typeof(IdentifierOfPhysicalPerson1), "NIP", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrPESELP1 = new XmlElementAttribute();
            xmlElementAttrPESELP1.ElementName = "PESEL";
            xmlElementAttrPESELP1.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrPESELP1);
            overrides.Add(typeof(IdentifierOfPhysicalPerson1), "PESEL", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrImiePierwszeP1 = new XmlElementAttribute();
            xmlElementAttrImiePierwszeP1.ElementName = "ImiePierwsze";
            xmlElementAttrImiePierwszeP1.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrImiePierwszeP1);
            overrides.Add(typeof(IdentifierOfPhysicalPerson1), "ImiePierwsze", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrNazwiskoP1 = new XmlElementAttribute();
            xmlElementAttrNazwiskoP1.ElementName = "Nazwisko";
            xmlElementAttrNazwiskoP1.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrNazwiskoP1);
            overrides.Add(typeof(IdentifierOfPhysicalPerson1), "Nazwisko", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrDataUrodzeniaP1 = new XmlElementAttribute();
            xmlElementAttrDataUrodzeniaP1.ElementName = "DataUrodzenia";
            xmlElementAttrDataUrodzeniaP1.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrDataUrodzeniaP1);
            overrides.Add(typeof(IdentifierOfPhysicalPerson1), "DataUrodzenia", attrs);

            return overrides;
        }

        /// <summary>
        /// Returns the joined name, surname and work position of the person completing the form,
        /// only if HasAnyValue on the decimal positions is true. It needs PozycjeSzczegolowe to be
        /// non-null.
        /// </summary>
        public override string ExecutionPersonFullName
        {
            get
            {
                if (PozycjeSzczegolowe.HasAnyValue())
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    if (!string.IsNullOrEmpty(ExecutionPersonName))
                    {
                        sb.Append(ExecutionPersonName);
                    }
                    if (!string.IsNullOrEmpty(ExecutionPersonSurname))
                    {
                        // Example: surname "B" with an empty name and position "C" gives "B, C",
                        // because the space is added only after existing text.
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }
                        sb.Append(ExecutionPersonSurname);
                    }
                    if (!string.IsNullOrEmpty(ExecutionPersonWorkPosition))
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(ExecutionPersonWorkPosition);
                    }

                    return sb.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Joins the authorized person's values with the same separators; the gate is
        /// HasAuthorizedPersonFullName on P_81 to P_88.
        /// </summary>
        public override string AuthorizedPersonFullName
        {
            get
            {
                if (PozycjeSzczegolowe.HasAuthorizedPersonFullName())
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    if (!string.IsNullOrEmpty(AuthorizedPersonFirstName))
                    {
                        sb.Append(AuthorizedPersonFirstName);
                    }
                    if (!string.IsNullOrEmpty(AuthorizedPersonSurname))
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }
                        sb.Append(AuthorizedPersonSurname);
                    }
                    if (!string.IsNullOrEmpty(AuthorizedPersonWorkPosition))
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(AuthorizedPersonWorkPosition);
                    }
                    return sb.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Values of P_5 above zero become an underscore plus at least two digits, for example 7
        /// becomes "_07". Null, zero or negative values give an empty string.
        /// </summary>
        public override string GetInfoNumber()
        {
            string returnValue = string.Empty;
            if (PozycjeSzczegolowe.P_5.HasValue)
            {
                if (PozycjeSzczegolowe.P_5.Value > 0)
                    returnValue = string.Concat(new[] { "_" + PozycjeSzczegolowe.P_5.Value.ToString("D2") });
            }

            return returnValue;
        }

        /// <summary>
        /// The setter always clears OsobaNiefizycznaREGONSpecified on the assigned object, so the
        /// flag must be set after Subject1 if it is needed. A null value throws after the field has
        /// been overwritten.
        /// </summary>
        [XmlElement("Podmiot1")]
        public AnySubjectWithoutAddress2 Subject1
        {
            get
            {
                return _subject1;
            }
            set
            {
                _subject1 = value;
                _subject1.OsobaNiefizycznaREGONSpecified = false;
            }
        }

        /// <summary>
        /// Taxpayer data written as Podmiot2. The name getters and the Set helpers below need it
        /// and its members to be non-null.
        /// </summary>
        [XmlElement("Podmiot2")]
        public IdentifierOfPhysicalPersonWithResidenceAddress Subject2 { get; set; }

        /// <summary>
        /// Decimal-typed positions. Zero counts as "no value" in the gating checks.
        /// </summary>
        [XmlElement("PozycjeSzczegolowe")]
        public PIT11_27DetailedItems PozycjeSzczegolowe { get; set; }

        [XmlElement("Pouczenie")]
        public string Instruction { get; set; }

        [XmlElement("Zalaczniki")]
        public PIT11Attachments Attachments { get; set; }

        /// <summary>
        /// Backing field that lets the Subject1 setter reach the stored object.
        /// </summary>
        private AnySubjectWithoutAddress2 _subject1;

        /// <summary>
        /// Holds the taxpayer identity and residence address written under Podmiot2.
        /// </summary>
        public class IdentifierOfPhysicalPersonWithResidenceAddress
        {
            [XmlElement("OsobaFizyczna")]
            public IdentifierOfPhysicalPerson1 OsobaFizyczna { get; set; }

            [XmlElement("AdresZamieszkania")]
            public PolishAddress AdresZamieszkania
            {
                get
                {
                    return _adresZamieszkania;
                }
                set
                {
                    _adresZamieszkania = value;
                    // Every assignment resets PocztaSpecified to false, and a null address throws
                    // after the field has been overwritten.
                    _adresZamieszkania.PocztaSpecified = false;
                }
            }
            private PolishAddress _adresZamieszkania;
        }

        /// <summary>
        /// Name lookups go straight through Subject2.OsobaFizyczna and throw if either is null.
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
        /// Requires Subject2 and its AdresZamieszkania to be set.
        /// </summary>
        public override void SetCountryToPrint(string countryToPrint)
        {
            Subject2.AdresZamieszkania.CountryCodeStringPrinting = countryToPrint;
        }

        /// <summary>
        /// Checks the non-physical flag before the physical one and returns empty text when neither
        /// is set.
        /// </summary>
        public string Subject1FullNameOrSurname
        {
            get
            {
                if (Subject1.IsNonPhysicalPerson)
                {
                    return Subject1.OsobaNiefizyczna.PelnaNazwa;
                }
                else if (Subject1.IsPhysicalPerson)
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
        /// For a non-physical subject this returns the inherited FirmShortName, not a member of
        /// Subject1.
        /// </summary>
        public string Subject1ShortNameOrFirstName
        {
            get
            {
                if (Subject1.IsNonPhysicalPerson)
                {
                    return FirmShortName;
                }
                else if (Subject1.IsPhysicalPerson)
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
        /// Writes onto Subject2.OsobaFizyczna without null checks, as SetCountryOfForeginID does.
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
        /// Null-safe at each level. Only an exact ordinal match of the ten-nines value is cleared
        /// to an empty string.
        /// </summary>
        public override void CheckNipValue()
        {
            if (
                this.Subject2 != null
                && this.Subject2.OsobaFizyczna != null
                && string.Equals(this.Subject2.OsobaFizyczna.NIP, "9999999999"))
            {
                this.Subject2.OsobaFizyczna.NIP = string.Empty;
            }
        }

        /// <summary>
        /// P_10 code 1 means resident and code 2 means non-resident; any other code leaves both
        /// properties false.
        /// </summary>
        public bool TaxpayerIsResident
        {
            get
            {
                return PozycjeSzczegolowe.P_10 == 1;
            }
        }

        public bool TaxpayerIsNonResident
        {
            get
            {
                return PozycjeSzczegolowe.P_10 == 2;
            }
        }

        /// <summary>
        /// One flag per P_28 code from 1 to 4; no more than one can be true.
        /// </summary>
        public bool Position28Option1
        {
            get
            {
                return PozycjeSzczegolowe.P_28 == 1;
            }
        }

        public bool Position28Option2
        {
            get
            {
                return PozycjeSzczegolowe.P_28 == 2;
            }
        }

        public bool Position28Option3
        {
            get
            {
                return PozycjeSzczegolowe.P_28 == 3;
            }
        }

        public bool Position28Option4
        {
            get
            {
                return PozycjeSzczegolowe.P_28 == 4;
            }
        }

        /// <summary>
        /// Position96Option1 and Position96Option2 test P_96 for codes 1 and 2.
        /// </summary>
        public bool Position96Option1
        {
            get
            {
                return PozycjeSzczegolowe.P_96 == 1;
            }
        }

        public bool Position96Option2
        {
            get
            {
                return PozycjeSzczegolowe.P_96 == 2;
            }
        }

        /// <summary>
        /// Zalaczniki content, holding an optional ORD-ZU attachment in its own namespace.
        /// </summary>
        public class PIT11Attachments
        {
            [XmlElement("Zalacznik_ORD-ZU", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2020/07/06/eD/ORDZU/")]
            public ORDZUAttachment ORDZUAttachment { get; set; }

            /// <summary>
            /// Depends only on whether the attachment reference is non-null.
            /// </summary>
            public bool IsORDZUAttachment
            {
                get { return ORDZUAttachment != null; }
            }
        }
    }

    /// <summary>
    /// Detailed positions typed as decimals. P_82, P_84 and P_86 remain strings, as
    /// HasAuthorizedPersonFullName shows.
    /// </summary>
    public class PIT11_27DetailedItems : PIT11_27DetailedItemsBase<decimal>
    {

        /// <summary>
        /// True when any of P_29 to P_96, excluding P_81 to P_88 and P_93, is nonzero. A decimal
        /// such as 0.00 equals 0 and does not count, while negative amounts do.
        /// </summary>
        public override bool HasAnyValue()
        {
            return
                P_29 != 0 ||
                P_30 != 0 ||
                P_31 != 0 ||
                P_32 != 0 ||
                P_33 != 0 ||
                P_34 != 0 ||
                P_35 != 0 ||
                P_36 != 0 ||
                P_37 != 0 ||
                P_38 != 0 ||
                P_39 != 0 ||
                P_40 != 0 ||
                P_41 != 0 ||
                P_42 != 0 ||
                P_43 != 0 ||
                P_44 != 0 ||
                P_45 != 0 ||
                P_46 != 0 ||
                P_47 != 0 ||
                P_48 != 0 ||
                P_49 != 0 ||
                P_50 != 0 ||
                P_51 != 0 ||
                P_52 != 0 ||
                P_53 != 0 ||
                P_54 != 0 ||
                P_55 != 0 ||
                P_56 != 0 ||
                P_57 != 0 ||
                P_58 != 0 ||
                P_59 != 0 ||
                P_60 != 0 ||
                P_61 != 0 ||
                P_62 != 0 ||
                P_63 != 0 ||
                P_64 != 0 ||
                P_65 != 0 ||
                P_66 != 0 ||
                P_67 != 0 ||
                P_68 != 0 ||
                P_69 != 0 ||
                P_70 != 0 ||
                P_71 != 0 ||
                P_72 != 0 ||
                P_73 != 0 ||
                P_74 != 0 ||
                P_75 != 0 ||
                P_76 != 0 ||
                P_77 != 0 ||
                P_78 != 0 ||
                P_79 != 0 ||
                P_80 != 0 ||
                P_89 != 0 ||
                P_90 != 0 ||
                P_91 != 0 ||
                P_92 != 0 ||
                P_94 != 0 ||
                P_95 != 0 ||
                P_96 != 0;
        }

        /// <summary>
        /// Mixes types: P_81, P_83, P_85, P_87 and P_88 are decimals compared with zero, and P_82,
        /// P_84 and P_86 are strings tested for emptiness. Any one of them holding a value is
        /// enough.
        /// </summary>
        public override bool HasAuthorizedPersonFullName()
        {
            return
                P_81 != 0 ||
              P_83 != 0 ||
              P_85 != 0 ||
              P_87 != 0 ||
              P_88 != 0 ||
              !string.IsNullOrEmpty(P_82) ||
              !string.IsNullOrEmpty(P_84) ||
              !string.IsNullOrEmpty(P_86);
        }
    }
}
