/*
 * Models one PIT-11 declaration serialized under the root element Deklaracja. It joins the first
 * subject, the taxpayer with a residence address, the detailed items, an instruction text and
 * optional attachments. GetOverridesAttributes builds serializer overrides that place identity and
 * address elements into one of two namespaces held in fields; these only take effect if the
 * serializer is constructed with them. The setters for Subject1 and AdresZamieszkania clear a
 * Specified flag on each object assigned. The name, option and print members read Subject1,
 * Subject2 or PozycjeSzczegolowe directly, so those must be set before such members are used.
 */
using System.Xml.Serialization;
using System.Text;
using System;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    /// <summary>
    /// The root namespace equals tnsSchemaXML. Elements overridden into tns therefore share the
    /// root's namespace, while etd elements switch to the other one.
    /// </summary>
    [XmlRoot("Deklaracja", Namespace = "http://crd.gov.pl/wzor/2020/11/13/10091/")]
    public class PIT11_26Declaration : Declaration<PIT11_26Declaration>
    {
        /// <summary>
        /// Namespace used by the overrides for physical-person identifiers (NIP, PESEL, names,
        /// birth date) and for both address elements.
        /// </summary>
        public string etdSchemaXML = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2020/07/06/eD/DefinicjeTypy/";
        /// <summary>
        /// Namespace used for form-specific elements. It holds the same value as the XmlRoot
        /// namespace above, so a change here must be mirrored there.
        /// </summary>
        public string tnsSchemaXML = "http://crd.gov.pl/wzor/2020/11/13/10091/";
        /// <summary>
        /// Backing field for Subject1, so the setter can adjust the assigned object.
        /// </summary>
        private AnySubjectWithoutAddress2 subject1;

        /// <summary>
        /// Builds a new overrides object on each call with fifteen entries. Each entry keeps the
        /// member's own element name and only sets its namespace. An override replaces all
        /// serialization attributes on that member, so any XmlElement attribute declared on those
        /// members in their own classes is not used when these overrides are passed to the
        /// serializer.
        /// </summary>
        public override System.Xml.Serialization.XmlAttributeOverrides GetOverridesAttributes()
        {
            System.Xml.Serialization.XmlAttributeOverrides _xmlOverrides = new System.Xml.Serialization.XmlAttributeOverrides();
            System.Xml.Serialization.XmlAttributes attrs;
            System.Xml.Serialization.XmlElementAttribute xmlElement;

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "PelnaNazwa";
            xmlElement.Namespace = this.tnsSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            // NIP means different namespaces per type: tns on IdentifierOfNonPhysicalPerson here,
            // but etd on both physical-person identifier types below.
            _xmlOverrides.Add(typeof(IdentifierOfNonPhysicalPerson), "PelnaNazwa", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "NIP";
            xmlElement.Namespace = this.tnsSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            _xmlOverrides.Add(typeof(IdentifierOfNonPhysicalPerson), "NIP", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "AdresPol";
            xmlElement.Namespace = this.etdSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            // Both address variants go to etd, so each is written in that namespace wherever it
            // appears under the tns root.
            _xmlOverrides.Add(typeof(Address), "AdresPol", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "AdresZagr";
            xmlElement.Namespace = this.etdSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            _xmlOverrides.Add(typeof(Address), "AdresZagr", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "OsobaFizyczna";
            xmlElement.Namespace = this.tnsSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            // The OsobaFizyczna wrapper on AnySubjectWithoutAddress2 stays in tns, while the
            // fields inside the physical-person identifiers are mapped to etd below.
            _xmlOverrides.Add(typeof(AnySubjectWithoutAddress2), "OsobaFizyczna", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "NIP";
            xmlElement.Namespace = this.etdSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            // IdentifierOfPhysicalPerson2 gets etd mappings for NIP, first name, surname and birth
            // date. IdentifierOfPhysicalPerson1 later gets the same four plus PESEL.
            _xmlOverrides.Add(typeof(IdentifierOfPhysicalPerson2), "NIP", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "ImiePierwsze";
            xmlElement.Namespace = this.etdSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            _xmlOverrides.Add(typeof(IdentifierOfPhysicalPerson2), "ImiePierwsze", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "Nazwisko";
            xmlElement.Namespace = this.etdSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            _xmlOverrides.Add(typeof(IdentifierOfPhysicalPerson2), "Nazwisko", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "DataUrodzenia";
            xmlElement.Namespace = this.etdSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            _xmlOverrides.Add(typeof(IdentifierOfPhysicalPerson2), "DataUrodzenia", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "OsobaNiefizyczna";
            xmlElement.Namespace = this.tnsSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            _xmlOverrides.Add(typeof(AnySubjectWithoutAddress2), "OsobaNiefizyczna", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "NIP";
            xmlElement.Namespace = this.etdSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            _xmlOverrides.Add(typeof(IdentifierOfPhysicalPerson1), "NIP", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "PESEL";
            xmlElement.Namespace = this.etdSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            _xmlOverrides.Add(typeof(IdentifierOfPhysicalPerson1), "PESEL", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "ImiePierwsze";
            xmlElement.Namespace = this.etdSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            _xmlOverrides.Add(typeof(IdentifierOfPhysicalPerson1), "ImiePierwsze", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "Nazwisko";
            xmlElement.Namespace = this.etdSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            _xmlOverrides.Add(typeof(IdentifierOfPhysicalPerson1), "Nazwisko", attrs);

            attrs = new System.Xml.Serialization.XmlAttributes();
            xmlElement = new System.Xml.Serialization.XmlElementAttribute();
            xmlElement.ElementName = "DataUrodzenia";
            xmlElement.Namespace = this.etdSchemaXML;
            attrs.XmlElements.Add(xmlElement);
            _xmlOverrides.Add(typeof(IdentifierOfPhysicalPerson1), "DataUrodzenia", attrs);

            return _xmlOverrides;
        }

        /// <summary>
        /// Joins first name, surname and work position as "Name Surname, Position", adding a
        /// separator only when text already precedes it. For example, name "A", empty surname and
        /// position "C" give "A, C", and all three empty give "". PozycjeSzczegolowe must be set,
        /// and this returns empty unless its HasAnyValue is true.
        /// </summary>
        public override string ExecutionPersonFullName
        {
            get
            {
                if (PozycjeSzczegolowe.HasAnyValue())
                {
                    StringBuilder result = new StringBuilder();

                    if (!string.IsNullOrEmpty(ExecutionPersonName))
                    {
                        result.Append(ExecutionPersonName);
                    }

                    if (!string.IsNullOrEmpty(ExecutionPersonSurname))
                    {
                        if (result.Length > 0)
                            result.Append(" ");
                        result.Append(ExecutionPersonSurname);
                    }

                    if (!string.IsNullOrEmpty(ExecutionPersonWorkPosition))
                    {
                        if (result.Length > 0)
                            result.Append(", ");
                        result.Append(ExecutionPersonWorkPosition);
                    }

                    return result.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Same joining as ExecutionPersonFullName, applied to the authorized person's fields. It
        /// is gated instead by the items' HasAuthorizedPersonFullName.
        /// </summary>
        public override string AuthorizedPersonFullName
        {
            get
            {
                if (PozycjeSzczegolowe.HasAuthorizedPersonFullName())
                {
                    var autorizationResult = new StringBuilder();

                    if (!String.IsNullOrEmpty(AuthorizedPersonFirstName))
                    {
                        autorizationResult.Append(AuthorizedPersonFirstName);
                    }

                    if (!String.IsNullOrEmpty(AuthorizedPersonSurname))
                    {
                        if (autorizationResult.Length > 0)
                            autorizationResult.Append(" ");
                        autorizationResult.Append(AuthorizedPersonSurname);
                    }

                    if (!String.IsNullOrEmpty(AuthorizedPersonWorkPosition))
                    {
                        if (autorizationResult.Length > 0)
                            autorizationResult.Append(", ");
                        autorizationResult.Append(AuthorizedPersonWorkPosition);
                    }

                    return autorizationResult.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Returns an underscore plus P_5 padded to at least two digits. For example, 3 gives
        /// "_03", 12 gives "_12" and 123 gives "_123". Null, zero or a negative value give an empty
        /// string.
        /// </summary>
        public override string GetInfoNumber()
        {
            string infoNumber = string.Empty;

            if (PozycjeSzczegolowe.P_5.HasValue)
            {
                if (PozycjeSzczegolowe.P_5.Value > 0)
                {
                    infoNumber = "_" + PozycjeSzczegolowe.P_5.Value.ToString("D2");
                }
            }

            return infoNumber;
        }
        
        /// <summary>
        /// Assigning null throws, because the setter writes the flag on the new value. Each
        /// assigned subject has OsobaNiefizycznaREGONSpecified set to false at that moment. A later
        /// change to that flag on the same object is not undone.
        /// </summary>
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
                subject1.OsobaNiefizycznaREGONSpecified = false;
            }
        }

        /// <summary>
        /// Required by GetFirstName, GetSurName, SetCountryToPrint, SetForeginID and
        /// SetCountryOfForeginID, which all dereference it without a null check.
        /// </summary>
        [XmlElement("Podmiot2")]
        public IdentifierOfPhysicalPersonWithResidenceAddress Subject2 { get; set; }

        /// <summary>
        /// Read by the full-name, info-number and option properties without a null check, so it
        /// must be set before any of them is used.
        /// </summary>
        [XmlElement("PozycjeSzczegolowe")]
        public PIT11_26DetailedItems PozycjeSzczegolowe { get; set; }
        
        [XmlElement("Pouczenie")]
        public string Instruction { get; set; }

        [XmlElement("Zalaczniki")]
        public PIT11Attachments Attachments { get; set; }

        /// <summary>
        /// Wraps the taxpayer's identity and residence address.
        /// </summary>
        public class IdentifierOfPhysicalPersonWithResidenceAddress
        {
            private PolishAddress adresZamieszkania;

            [XmlElement("OsobaFizyczna")]
            public IdentifierOfPhysicalPerson1 OsobaFizyczna { get; set; }

            [XmlElement("AdresZamieszkania")]
            public PolishAddress AdresZamieszkania
            {
                get { return adresZamieszkania; }
                // Assigning a null address throws. Each assigned address has PocztaSpecified set
                // to false at assignment.
                set { adresZamieszkania = value;  adresZamieszkania.PocztaSpecified = false; }
            }
        }
        
        public class PIT11Attachments
        {
            /// <summary>
            /// Written in its own namespace, separate from both namespace fields of the
            /// declaration.
            /// </summary>
            [XmlElement("Zalacznik_ORD-ZU", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2020/07/06/eD/ORDZU/")]
            public ORDZUAttachment ORDZUAttachment { get; set; }

            /// <summary>
            /// Read-only, so the serializer skips it. It is true only when an attachment object is
            /// present.
            /// </summary>
            public bool IsORDZUAttachment
            {
                get { return this.ORDZUAttachment != null; }
            }
        }
       
        /// <summary>
        /// Throws if Subject2 or its OsobaFizyczna is null. GetSurName has the same requirement.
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
        /// Stores a print-only country value on the residence address, which must already be set.
        /// </summary>
        public override void SetCountryToPrint(string countryToPrint)
        {
            Subject2.AdresZamieszkania.CountryCodeStringPrinting = countryToPrint;
        }

        /// <summary>
        /// The non-physical check comes first, so it wins if both flags are true. Returns the
        /// organisation's full name or the person's surname, or empty when neither flag holds.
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
        /// For an organisation this returns FirmShortName from the base declaration rather than
        /// anything on Subject1. For a person it returns the first name.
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
        /// This and SetCountryOfForeginID write print-only values on the taxpayer's OsobaFizyczna,
        /// which must be set.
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
        /// Replaces the taxpayer NIP with an empty string only when it equals exactly "9999999999".
        /// Any other value, including null, is kept. A missing Subject2 or OsobaFizyczna is skipped
        /// without error.
        /// </summary>
        public override void CheckNipValue()
        {
            if (Subject2 != null && Subject2.OsobaFizyczna != null && Subject2.OsobaFizyczna.NIP == "9999999999")
            {
                Subject2.OsobaFizyczna.NIP = string.Empty;
            }
        }

        /// <summary>
        /// Reads P_10, which travels as XML element P_11. It is true for 1 and
        /// TaxpayerIsNonResident is true for 2, so the default 0 makes both false.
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
        /// The four Position28 flags compare P_28 with 1 to 4, so at most one is true. A value
        /// outside that range leaves all four false.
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
        /// Position89Option1 and Position89Option2 compare P_89 with 1 and 2. Any other value
        /// leaves both false.
        /// </summary>
        public bool Position89Option1
        {
            get
            {
                return PozycjeSzczegolowe.P_89 == 1;
            }
        }

        public bool Position89Option2
        {
            get
            {
                return PozycjeSzczegolowe.P_89 == 2;
            }
        }
    }
}
