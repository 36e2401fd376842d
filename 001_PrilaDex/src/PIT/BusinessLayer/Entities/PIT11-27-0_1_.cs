/*
 * Models one XML declaration rooted at a Deklaracja element, with its detailed positions held as
 * strings rather than numbers. The XML layout comes from two sources: the serialization attributes
 * on the properties, and the overrides built by GetOverridesAttributes, which put nested
 * identifier and address members into one of two namespace URIs stored in instance fields.
 * Read-only helpers derive text from the data: signer names gated by the
 * PIT11_27DetailedItemsNames checks, a suffix from P_5, the names of the two subjects, and flags
 * for coded positions. The Subject1 setter and the residence-address setter clear Specified flags
 * on every assignment. Most helpers assume Subject1, Subject2 and PozycjeSzczegolowe are non-null.
 */
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{        
    /// <summary>
    /// The root namespace is the same URI as tnsSchemaXML, so top-level children and the members
    /// mapped to tns in the overrides share one namespace.
    /// </summary>
    [XmlRoot("Deklaracja", Namespace = "http://crd.gov.pl/wzor/2021/03/04/10477/")]
    public class PIT11_27DeclarationFieldNames : Declaration<PIT11_27DeclarationFieldNames>
    {
        /// <summary>
        /// Namespace given to the address and physical-person identifier members in
        /// GetOverridesAttributes. It is read each time the overrides are built, so changing it on
        /// an instance changes the XML of any serializer built from overrides made afterwards.
        /// </summary>
        public string etdSchemaXML = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2020/07/06/eD/DefinicjeTypy/";
        /// <summary>
        /// Namespace given to the OsobaFizyczna and OsobaNiefizyczna members of
        /// AnySubjectWithoutAddress2 and to the PelnaNazwa and NIP members of
        /// IdentifierOfNonPhysicalPerson.
        /// </summary>
        public string tnsSchemaXML = "http://crd.gov.pl/wzor/2021/03/04/10477/";

        /// <summary>
        /// Builds a new XmlAttributeOverrides on each call, mapping fifteen distinct (type, member)
        /// pairs to an element name and namespace. An XmlSerializer built with it uses these
        /// settings instead of the attributes declared on those members in code. Each block repeats
        /// one pattern: a new XmlAttributes, one XmlElementAttribute with a name and namespace,
        /// then Add for a type and a member name. Adding a pair that is already present makes Add
        /// throw InvalidOperationException, so any new entry must name a member not yet listed for
        /// that type.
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

            // A fresh XmlAttributes is needed for each member because Add stores the object it is
            // given. Reusing the previous one would attach a second element mapping to the member
            // registered before it.
            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrNIPNP = new XmlElementAttribute();
            xmlElementAttrNIPNP.ElementName = "NIP";
            xmlElementAttrNIPNP.Namespace = tnsSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrNIPNP);
            // For IdentifierOfNonPhysicalPerson, NIP goes into tns. The NIP members of the two
            // physical-person identifier types below go into etd, so the same member name produces
            // elements in different namespaces depending on the owning type.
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
            // OsobaFizyczna here and OsobaNiefizyczna further down are the two members of
            // AnySubjectWithoutAddress2, the type of Subject1, and both go into tns.
            overrides.Add(typeof(AnySubjectWithoutAddress2), "OsobaFizyczna", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            XmlElementAttribute xmlElementAttrNIP2 = new XmlElementAttribute();
            xmlElementAttrNIP2.ElementName = "NIP";
            xmlElementAttrNIP2.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(xmlElementAttrNIP2);
            // IdentifierOfPhysicalPerson2 gets NIP, ImiePierwsze, Nazwisko and DataUrodzenia, all
            // in etd.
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
            // IdentifierOfPhysicalPerson1 is the type of Subject2.OsobaFizyczna. These five
            // mappings, NIP, PESEL, ImiePierwsze, Nazwisko and DataUrodzenia, all in etd, shape
            // the taxpayer identity block under Podmiot2.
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
        /// Joins the inherited ExecutionPersonName, ExecutionPersonSurname and
        /// ExecutionPersonWorkPosition values, but only when HasAnyValue finds at least one filled
        /// detailed position. Otherwise it returns an empty string even if the names are set. It
        /// throws NullReferenceException when PozycjeSzczegolowe is null.
        /// </summary>
        public override string ExecutionPersonFullName
        {
            get
            {
                if (PozycjeSzczegolowe.HasAnyValue())
                {
                    StringBuilder sb = new StringBuilder();
                    if (!string.IsNullOrEmpty(ExecutionPersonName))
                    {
                        sb.Append(ExecutionPersonName);
                    }
                    if (!string.IsNullOrEmpty(ExecutionPersonSurname))
                    {
                        // A separator is added only when text already precedes it, so empty parts
                        // leave no stray space or comma. Example: name "A", surname "B", position
                        // "C" give "A B, C"; an empty name gives "B, C"; only a position gives
                        // "C"; all empty gives "".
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
        /// Uses the same joining rules for the inherited AuthorizedPerson values, but is gated by
        /// HasAuthorizedPersonFullName, which looks only at P_81 to P_88.
        /// </summary>
        public override string AuthorizedPersonFullName
        {
            get
            {
                if (PozycjeSzczegolowe.HasAuthorizedPersonFullName())
                {
                    StringBuilder sb = new StringBuilder();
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
        /// Returns an underscore plus P_5 padded to at least two digits: 3 gives "_03", 12 gives
        /// "_12" and 123 gives "_123". A null, zero or negative P_5 gives an empty string.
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
        /// Written as Podmiot1. The setter stores the value and then clears
        /// OsobaNiefizycznaREGONSpecified, so every assignment, including one made when
        /// XmlSerializer reads a document, resets that flag to false. Code that needs the flag true
        /// must set it after assigning Subject1. Assigning null overwrites the field and then
        /// throws NullReferenceException.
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
        /// Written as Podmiot2. GetFirstName, GetSurName, SetCountryToPrint, SetForeginID and
        /// SetCountryOfForeginID dereference it without null checks; only CheckNipValue guards
        /// against null.
        /// </summary>
        [XmlElement("Podmiot2")]
        public IdentifierOfPhysicalPersonWithResidenceAddress Subject2 { get; set; }

        /// <summary>
        /// String-typed detailed positions. Their HasAnyValue and HasAuthorizedPersonFullName
        /// checks decide whether the two signer-name properties return any text.
        /// </summary>
        [XmlElement("PozycjeSzczegolowe")]
        public PIT11_27DetailedItemsNames PozycjeSzczegolowe { get; set; }

        [XmlElement("Pouczenie")]
        public string Instruction { get; set; }

        [XmlElement("Zalaczniki")]
        public PIT11Attachments Attachments { get; set; }

        /// <summary>
        /// Backing field, kept so the Subject1 setter can clear a flag on the stored object after
        /// assignment.
        /// </summary>
        private AnySubjectWithoutAddress2 _subject1;

        /// <summary>
        /// Content of Podmiot2: the taxpayer identity block and a residence address.
        /// </summary>
        public class IdentifierOfPhysicalPersonWithResidenceAddress
        {
            [XmlElement("OsobaFizyczna")]
            public IdentifierOfPhysicalPerson1 OsobaFizyczna { get; set; }

            /// <summary>
            /// Each assignment resets PocztaSpecified to false, following XmlSerializer's
            /// Specified-flag convention for optional members. A null address throws in the setter
            /// after the field has been overwritten.
            /// </summary>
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
                    _adresZamieszkania.PocztaSpecified = false;
                }
            }
            private PolishAddress _adresZamieszkania;
        }

        /// <summary>
        /// Reads from the taxpayer block of Podmiot2, as GetSurName does. Both throw
        /// NullReferenceException if Subject2 or its OsobaFizyczna is null.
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
        /// Stores the given string on the residence address; this requires Subject2 and
        /// AdresZamieszkania to be set.
        /// </summary>
        public override void SetCountryToPrint(string countryToPrint)
        {
            Subject2.AdresZamieszkania.CountryCodeStringPrinting = countryToPrint;
        }

        /// <summary>
        /// Picks the Podmiot1 name by subject kind: the full name for a non-physical person, the
        /// surname for a physical person, and empty text when neither flag holds. The non-physical
        /// check runs first, so it wins if both flags are true.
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
        /// Follows the same order of checks as Subject1FullNameOrSurname: the inherited
        /// FirmShortName for a non-physical person, the first name for a physical person, otherwise
        /// empty.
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
        /// Writes the given string onto the taxpayer identity block, as SetCountryOfForeginID below
        /// does. Both require Subject2 and its OsobaFizyczna to be non-null.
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
        /// Blanks the taxpayer NIP only when it equals the exact ten-nines value. The comparison is
        /// ordinal, so a padded or altered value is kept, and null or any other NIP is left as it
        /// is. A missing Subject2 or OsobaFizyczna makes the call do nothing.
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
        /// P_10 is a code: 1 makes TaxpayerIsResident true, 2 makes TaxpayerIsNonResident true, and
        /// any other value, such as 0, makes both false.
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
        /// Position28Option1 to Position28Option4 each compare P_28 with one code from 1 to 4. At
        /// most one of them is true, and for any other value all four are false.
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
        /// Position89Option1 and Position89Option2 read P_96 and are true for codes 1 and 2
        /// respectively. HasAnyValue also counts any nonzero P_96.
        /// </summary>
        public bool Position89Option1
        {
            get
            {
                return PozycjeSzczegolowe.P_96 == 1;
            }
        }

        public bool Position89Option2
        {
            get
            {
                return PozycjeSzczegolowe.P_96 == 2;
            }
        }

        /// <summary>
        /// Content of Zalaczniki. The ORD-ZU element has its own namespace URI, separate from both
        /// schema fields of the declaration.
        /// </summary>
        public class PIT11Attachments
        {
            [XmlElement("Zalacznik_ORD-ZU", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2020/07/06/eD/ORDZU/")]
            public ORDZUAttachment ORDZUAttachment { get; set; }

            public bool IsORDZUAttachment
            {
                // True whenever an attachment object is present, whatever it contains.
                get { return ORDZUAttachment != null; }
            }
        }
    }

    /// <summary>
    /// Detailed positions typed as strings. P_96 is compared with 0 in HasAnyValue, so it is
    /// numeric even in this string variant.
    /// </summary>
    public class PIT11_27DetailedItemsNames : PIT11_27DetailedItemsBase<string>
    {
        /// <summary>
        /// True when any of P_29 to P_95, excluding P_81 to P_88, is a non-empty string, or when
        /// P_96 is nonzero. Positions below P_29 never count. Evaluation stops at the first match,
        /// and a whitespace-only string counts as a value because IsNullOrEmpty does not trim.
        /// </summary>
        public override bool HasAnyValue()
        {
            return
                !string.IsNullOrEmpty(P_29) ||
                !string.IsNullOrEmpty(P_30) ||
                !string.IsNullOrEmpty(P_31) ||
                !string.IsNullOrEmpty(P_32) ||
                !string.IsNullOrEmpty(P_33) ||
                !string.IsNullOrEmpty(P_34) ||
                !string.IsNullOrEmpty(P_35) ||
                !string.IsNullOrEmpty(P_36) ||
                !string.IsNullOrEmpty(P_37) ||
                !string.IsNullOrEmpty(P_38) ||
                !string.IsNullOrEmpty(P_39) ||
                !string.IsNullOrEmpty(P_40) ||
                !string.IsNullOrEmpty(P_41) ||
                !string.IsNullOrEmpty(P_42) ||
                !string.IsNullOrEmpty(P_43) ||
                !string.IsNullOrEmpty(P_44) ||
                !string.IsNullOrEmpty(P_45) ||
                !string.IsNullOrEmpty(P_46) ||
                !string.IsNullOrEmpty(P_47) ||
                !string.IsNullOrEmpty(P_48) ||
                !string.IsNullOrEmpty(P_49) ||
                !string.IsNullOrEmpty(P_50) ||
                !string.IsNullOrEmpty(P_51) ||
                !string.IsNullOrEmpty(P_52) ||
                !string.IsNullOrEmpty(P_53) ||
                !string.IsNullOrEmpty(P_54) ||
                !string.IsNullOrEmpty(P_55) ||
                !string.IsNullOrEmpty(P_56) ||
                !string.IsNullOrEmpty(P_57) ||
                !string.IsNullOrEmpty(P_58) ||
                !string.IsNullOrEmpty(P_59) ||
                !string.IsNullOrEmpty(P_60) ||
                !string.IsNullOrEmpty(P_61) ||
                !string.IsNullOrEmpty(P_62) ||
                !string.IsNullOrEmpty(P_63) ||
                !string.IsNullOrEmpty(P_64) ||
                !string.IsNullOrEmpty(P_65) ||
                !string.IsNullOrEmpty(P_66) ||
                !string.IsNullOrEmpty(P_67) ||
                !string.IsNullOrEmpty(P_68) ||
                !string.IsNullOrEmpty(P_69) ||
                !string.IsNullOrEmpty(P_70) ||
                !string.IsNullOrEmpty(P_71) ||
                !string.IsNullOrEmpty(P_72) ||
                !string.IsNullOrEmpty(P_73) ||
                !string.IsNullOrEmpty(P_74) ||
                !string.IsNullOrEmpty(P_75) ||
                !string.IsNullOrEmpty(P_76) ||
                !string.IsNullOrEmpty(P_77) ||
                !string.IsNullOrEmpty(P_78) ||
                !string.IsNullOrEmpty(P_79) ||
                !string.IsNullOrEmpty(P_80) ||
                !string.IsNullOrEmpty(P_89) ||
                !string.IsNullOrEmpty(P_90) ||
                !string.IsNullOrEmpty(P_91) ||
                !string.IsNullOrEmpty(P_92) ||
                !string.IsNullOrEmpty(P_93) ||
                !string.IsNullOrEmpty(P_94) ||
                !string.IsNullOrEmpty(P_95) ||
                P_96 != 0;
        }

        /// <summary>
        /// True when any of P_81 to P_88 is a non-empty string; the order of the checks does not
        /// change the result.
        /// </summary>
        public override bool HasAuthorizedPersonFullName()
        {
            return
              !string.IsNullOrEmpty(P_81) ||
              !string.IsNullOrEmpty(P_83) ||
              !string.IsNullOrEmpty(P_85) ||
              !string.IsNullOrEmpty(P_87) ||
              !string.IsNullOrEmpty(P_88) ||
              !string.IsNullOrEmpty(P_82) ||
              !string.IsNullOrEmpty(P_84) ||
              !string.IsNullOrEmpty(P_86);
        }
    }
}
