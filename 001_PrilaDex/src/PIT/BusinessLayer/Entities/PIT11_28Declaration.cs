/*
 * Models one PIT-11 declaration as the XmlSerializer root element Deklaracja, holding two subjects
 * (Podmiot1, and Podmiot2 with its residence address), the detailed positions, an instruction text
 * and optional attachments. GetOverridesAttributes returns the element-name and namespace
 * overrides that the identity and address types need in this form, to be given to an XmlSerializer
 * along with this type. Read-only properties turn detailed-item codes into booleans and compose
 * printable names. Helper setters copy print strings onto Podmiot2, and most of them dereference
 * Subject2 or PozycjeSzczegolowe without null checks, so both must be set first.
 */
namespace PrilaDex.PIT.BusinessLayer.Entities
{
    using System;
    using System.Text;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Xml.Serialization.XmlRootAttribute("Deklaracja", Namespace = "http://crd.gov.pl/wzor/2022/03/17/11409/")]
    public class PIT11_28Declaration : Declaration<PIT11_28Declaration>
    {
        /// <summary>
        /// Namespace used in the overrides for both address elements and for the physical-person
        /// NIP, first name, surname and birth date. Changing it changes the namespace those
        /// elements are written in.
        /// </summary>
        public String etdSchemaXML = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2022/03/15/eD/DefinicjeTypy/";

        /// <summary>
        /// Namespace used for the full name, the non-physical NIP and the two subject-kind
        /// elements; it equals the root namespace, so those elements stay in the document's main
        /// namespace.
        /// </summary>
        public String tnsSchemaXML = "http://crd.gov.pl/wzor/2022/03/17/11409/";

        /// <summary>
        /// Builds overrides keyed by type and member name, where each block sets one element name
        /// and namespace for one member and replaces the attributes declared on it. A new
        /// XmlAttributes and XmlElementAttribute is created per block because the overrides keep
        /// references to the objects added, so reusing one would change entries already registered.
        /// Member names are plain strings, so renaming the target properties needs matching edits
        /// here.
        /// </summary>
        public override XmlAttributeOverrides GetOverridesAttributes()
        {
            XmlAttributeOverrides xsOverride = new XmlAttributeOverrides();
            XmlAttributes xsAttributes = new XmlAttributes();

            System.Xml.Serialization.XmlElementAttribute xeAttribute = new System.Xml.Serialization.XmlElementAttribute();

            xeAttribute.ElementName = "PelnaNazwa";
            xeAttribute.Namespace = tnsSchemaXML;
            xsAttributes.XmlElements.Add(xeAttribute);

            xsOverride.Add(typeof(IdentifierOfNonPhysicalPerson), "PelnaNazwa", xsAttributes);
            xsAttributes = new XmlAttributes();
            xeAttribute = new System.Xml.Serialization.XmlElementAttribute();
            xeAttribute.ElementName = "NIP";
            xeAttribute.Namespace = tnsSchemaXML;
            xsAttributes.XmlElements.Add(xeAttribute);

            // NIP is registered for two types: here for the non-physical identifier in the main
            // namespace, and below for the physical-person identifier in the types namespace.
            xsOverride.Add(typeof(IdentifierOfNonPhysicalPerson), "NIP", xsAttributes);
            xsAttributes = new XmlAttributes();
            xeAttribute = new System.Xml.Serialization.XmlElementAttribute();
            xeAttribute.ElementName = "AdresPol";
            xeAttribute.Namespace = etdSchemaXML;
            xsAttributes.XmlElements.Add(xeAttribute);

            xsOverride.Add(typeof(Address), "AdresPol", xsAttributes);
            xsAttributes = new XmlAttributes();
            xeAttribute = new System.Xml.Serialization.XmlElementAttribute();
            xeAttribute.ElementName = "AdresZagr";
            xeAttribute.Namespace = etdSchemaXML;
            xsAttributes.XmlElements.Add(xeAttribute);

            xsOverride.Add(typeof(Address), "AdresZagr", xsAttributes);
            xsAttributes = new XmlAttributes();
            xeAttribute = new System.Xml.Serialization.XmlElementAttribute();
            xeAttribute.ElementName = "OsobaFizyczna";
            xeAttribute.Namespace = tnsSchemaXML;
            xsAttributes.XmlElements.Add(xeAttribute);

            // Both subject-kind elements of AnySubjectWithoutAddress2 go in the main namespace;
            // the physical one is set here and the non-physical one at the end.
            xsOverride.Add(typeof(AnySubjectWithoutAddress2), "OsobaFizyczna", xsAttributes);
            xsAttributes = new XmlAttributes();
            xeAttribute = new System.Xml.Serialization.XmlElementAttribute();
            xeAttribute.ElementName = "NIP";
            xeAttribute.Namespace = etdSchemaXML;
            xsAttributes.XmlElements.Add(xeAttribute);

            xsOverride.Add(typeof(IdentifierOfPhysicalPerson2), "NIP", xsAttributes);
            xsAttributes = new XmlAttributes();
            xeAttribute = new System.Xml.Serialization.XmlElementAttribute();
            xeAttribute.ElementName = "ImiePierwsze";
            xeAttribute.Namespace = etdSchemaXML;
            xsAttributes.XmlElements.Add(xeAttribute);

            xsOverride.Add(typeof(IdentifierOfPhysicalPerson2), "ImiePierwsze", xsAttributes);
            xsAttributes = new XmlAttributes();
            xeAttribute = new System.Xml.Serialization.XmlElementAttribute();
            xeAttribute.ElementName = "Nazwisko";
            xeAttribute.Namespace = etdSchemaXML;
            xsAttributes.XmlElements.Add(xeAttribute);

            xsOverride.Add(typeof(IdentifierOfPhysicalPerson2), "Nazwisko", xsAttributes);
            xsAttributes = new XmlAttributes();
            xeAttribute = new System.Xml.Serialization.XmlElementAttribute();
            xeAttribute.ElementName = "DataUrodzenia";
            xeAttribute.Namespace = etdSchemaXML;
            xsAttributes.XmlElements.Add(xeAttribute);

            xsOverride.Add(typeof(IdentifierOfPhysicalPerson2), "DataUrodzenia", xsAttributes);
            xsAttributes = new XmlAttributes();
            xeAttribute = new System.Xml.Serialization.XmlElementAttribute();
            xeAttribute.ElementName = "OsobaNiefizyczna";
            xeAttribute.Namespace = tnsSchemaXML;
            xsAttributes.XmlElements.Add(xeAttribute);

            xsOverride.Add(typeof(AnySubjectWithoutAddress2), "OsobaNiefizyczna", xsAttributes);
            // Each call builds and returns a new overrides object.
            return xsOverride;
        }

        public override String ExecutionPersonFullName
        {
            get
            {
                // The name is built only when the detailed items report a value; otherwise, or
                // when every part is empty, the result is an empty string. A separator is added
                // only after existing text, so name N, surname S and position P give "N S, P", an
                // empty surname gives "N, P", and P alone gives "P". A null PozycjeSzczegolowe
                // throws here.
                if (PozycjeSzczegolowe.HasAnyValue())
                {
                    StringBuilder executionPersonFullNmae = new StringBuilder();

                    if (!String.IsNullOrEmpty(ExecutionPersonName))
                    {
                        executionPersonFullNmae.Append(ExecutionPersonName);
                    }

                    if (!String.IsNullOrEmpty(ExecutionPersonSurname))
                    {
                        if (executionPersonFullNmae.Length > 0)
                        {
                            executionPersonFullNmae.Append(" ");
                        }

                        executionPersonFullNmae.Append(ExecutionPersonSurname);
                    }

                    if (!String.IsNullOrEmpty(ExecutionPersonWorkPosition))
                    {
                        if (executionPersonFullNmae.Length > 0)
                        {
                            executionPersonFullNmae.Append(", ");
                        }

                        executionPersonFullNmae.Append(ExecutionPersonWorkPosition);
                    }

                    return executionPersonFullNmae.ToString();
                }

                return String.Empty;
            }
        }

        public override String AuthorizedPersonFullName
        {
            get
            {
                // Same joining rules as ExecutionPersonFullName, applied to the authorized-person
                // fields and gated by HasAuthorizedPersonFullName instead of HasAnyValue.
                if (PozycjeSzczegolowe.HasAuthorizedPersonFullName())
                {
                    StringBuilder authorizedPersonFullName = new StringBuilder();

                    if (!String.IsNullOrEmpty(AuthorizedPersonFirstName))
                    {
                        authorizedPersonFullName.Append(AuthorizedPersonFirstName);
                    }

                    if (!String.IsNullOrEmpty(AuthorizedPersonSurname))
                    {
                        if (authorizedPersonFullName.Length > 0)
                        {
                            authorizedPersonFullName.Append(" ");
                        }

                        authorizedPersonFullName.Append(AuthorizedPersonSurname);
                    }

                    if (!String.IsNullOrEmpty(AuthorizedPersonWorkPosition))
                    {
                        if (authorizedPersonFullName.Length > 0)
                        {
                            authorizedPersonFullName.Append(", ");
                        }

                        authorizedPersonFullName.Append(AuthorizedPersonWorkPosition);
                    }

                    return authorizedPersonFullName.ToString();
                }

                return String.Empty;
            }
        }

        [XmlElement("Podmiot1")]
        public AnySubjectWithoutAddress2 Subject1
        {
            get
            {
                return subject1;
            }
            set
            {
                subject1 = value;
                // Every assigned subject has this flag forced to false, overriding whatever the
                // caller set; assigning null throws NullReferenceException on this line.
                subject1.OsobaNiefizycznaREGONSpecified = false;
            }
        }
        private AnySubjectWithoutAddress2 subject1;

        [XmlElement("Podmiot2")]
        public IdentifierOfPhysicalPersonWithResidenceAddress Subject2 { get; set; }

        [XmlElement("PozycjeSzczegolowe")]
        public PIT11_28DetailedItems PozycjeSzczegolowe { get; set; }

        [XmlElement("Pouczenie")]
        public String Instruction { get; set; }

        [XmlElement("Zalaczniki")]
        public PIT11Attachments Attachments { get; set; }

        #region Helpers
        public override string GetInfoNumber()
        {
            string info = String.Empty;

            // Builds a suffix from P_5. A null value, or a value of 0 or less, yields an empty
            // string. Otherwise it is an underscore plus the value padded to at least two digits,
            // so 7 gives "_07" and 12 gives "_12".
            if (PozycjeSzczegolowe.P_5.HasValue)
            {
                if (PozycjeSzczegolowe.P_5.Value > 0)
                { info = "_" + PozycjeSzczegolowe.P_5.Value.ToString("D2"); }
            }

            return info;
        }
        public override string GetFirstName()
        {
            // Reads straight through Subject2.OsobaFizyczna, so both must be set; GetSurName below
            // has the same requirement.
            return Subject2.OsobaFizyczna.ImiePierwsze;
        }
        public override string GetSurName()
        {
            return Subject2.OsobaFizyczna.Nazwisko;
        }
        public override void SetCountryToPrint(string countryToPrint)
        {
            // Stores the print-only country string on the residence address; throws if Subject2 or
            // its address is null.
            Subject2.AdresZamieszkania.CountryCodeStringPrinting = countryToPrint;
        }

        public String Subject1FullNameOrSurname
        {
            get
            {
                // The non-physical check comes first, so if both flags were true the full name
                // would win; if neither is true the result is empty.
                if (Subject1.IsNonPhysicalPerson)
                {
                    return Subject1.OsobaNiefizyczna.PelnaNazwa;
                }
                else if (Subject1.IsPhysicalPerson)
                {
                    return Subject1.OsobaFizyczna.Nazwisko;
                }
                return String.Empty;
            }
        }

        public String Subject1ShortNameOrFirstName
        {
            get
            {
                if (Subject1.IsNonPhysicalPerson)
                {
                    // For a non-physical subject this returns the inherited FirmShortName rather
                    // than a value taken from Subject1.
                    return FirmShortName;
                }
                else if (Subject1.IsPhysicalPerson)
                {
                    return Subject1.OsobaFizyczna.ImiePierwsze;
                }
                return String.Empty;
            }
        }

        public override void SetForeginID(string foreginID)
        {
            // Like SetCountryToPrint, this only fills a printing string on the Podmiot2 identifier
            // and requires Subject2.OsobaFizyczna to exist.
            Subject2.OsobaFizyczna.KindOfIdentityNumberStringPrinting = foreginID;
        }

        public override void SetCountryOfForeginID(string countryOfForeginID)
        {
            Subject2.OsobaFizyczna.CountryCodeIdentityIssueStringPrinting = countryOfForeginID;
        }

        public override void CheckNipValue()
        {
            // Unlike the other helpers, this checks Subject2 and OsobaFizyczna for null and does
            // nothing if either is missing. Only an exact ordinal match with the constant clears
            // the NIP to an empty string.
            if ((Subject2 != null) && (Subject2.OsobaFizyczna != null) && String.Equals(Subject2.OsobaFizyczna.NIP, "9999999999"))
            {
                Subject2.OsobaFizyczna.NIP = String.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Values 1 and 2 of P_11 map to the two flags; any other value makes both false.
        /// </summary>
        public Boolean TaxpayerIsResident { get { return PozycjeSzczegolowe.P_11 == 1; } }

        public Boolean TaxpayerIsNonResident { get { return PozycjeSzczegolowe.P_11 == 2; } }

        /// <summary>
        /// Each Position28 flag tests one value of P_28, so at most one of the four is true, and a
        /// value outside 1 to 4 makes all of them false.
        /// </summary>
        public Boolean Position28Option1 { get { return PozycjeSzczegolowe.P_28 == 1; } }

        public Boolean Position28Option2 { get { return PozycjeSzczegolowe.P_28 == 2; } }

        public Boolean Position28Option3 { get { return PozycjeSzczegolowe.P_28 == 3; } }

        public Boolean Position28Option4 { get { return PozycjeSzczegolowe.P_28 == 4; } }

        /// <summary>
        /// The Position107 flags read three separate fields, each tested against 1, so any
        /// combination of them can be true at once.
        /// </summary>
        public Boolean Position107Option1 { get { return PozycjeSzczegolowe.P_107_1 == 1; } }

        public Boolean Position107Option2 { get { return PozycjeSzczegolowe.P_107_2 == 1; } }

        public Boolean Position107Option3 { get { return PozycjeSzczegolowe.P_107_3 == 1; } }

        /// <summary>
        /// P_108 gives two exclusive flags; other values leave both false.
        /// </summary>
        public Boolean Position108Option1 { get { return PozycjeSzczegolowe.P_108 == 1; } }

        public Boolean Position108Option2 { get { return PozycjeSzczegolowe.P_108 == 2; } }

        #region IdentifierOfPhysicalPersonWithResidenceAddress -> Podmiot2
        /// <summary>
        /// Content of Podmiot2: a physical-person identifier plus a residence address.
        /// </summary>
        public class IdentifierOfPhysicalPersonWithResidenceAddress
        {
            private PolishAddress adresZamieszkania;

            [XmlElement("OsobaFizyczna")]
            public IdentifierOfPhysicalPerson1 OsobaFizyczna { get; set; }

            [XmlElement("AdresZamieszkania")]
            public PolishAddress AdresZamieszkania
            {
                get
                {
                    return this.adresZamieszkania;
                }
                set
                {
                    this.adresZamieszkania = value;
                    // Each assigned address gets PocztaSpecified forced to false; as with
                    // Subject1, assigning null throws.
                    this.adresZamieszkania.PocztaSpecified = false;
                }
            }
        }
        #endregion

        #region PIT11 Załączniki

        public class PIT11Attachments
        {

            /// <summary>
            /// The ORD-ZU attachment is written in its own namespace, separate from the
            /// declaration's two.
            /// </summary>
            [XmlElement("Zalacznik_ORD-ZU", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2022/03/15/eD/ORDZU/")]
            public ORDZUAttachment ORDZUAttachment { get; set; }

            /// <summary>
            /// True whenever an ORD-ZU attachment object is set, whatever its content.
            /// </summary>
            public Boolean IsORDZUAttachment { get { return (ORDZUAttachment != null); } }
        }
        #endregion
    }
}
