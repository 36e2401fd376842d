/*
 * Concrete declaration bound to one form namespace through XmlRoot. CreateDeclaration builds its
 * serializer from GetOverridesAttributes, which moves five identifier and address elements into
 * the namespace held in etdSchemaXML. After parsing, the inherited Set methods and the overrides
 * here write printing values into Subject2's person and address, and CheckNipValue blanks one
 * specific NIP value. The boolean properties turn the coded answers in P_10, P_28 and P_76 into
 * one flag per option, while both full-name properties always return an empty string.
 */
using PrilaDex.PIT.BusinessLayer.Entities.Sprzaperb;
using PrilaDex.Payroll.BusinessLayer.Entities.Xml;
using System;
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    [XmlRoot("Deklaracja", Namespace = "http://crd.gov.pl/wzor/2016/01/11/3066/")]
    public class PIT11_23Declaration : Declaration<PIT11_23Declaration>
    {
        /// <summary>
        /// Namespace for every override below. CreateDeclaration caches its serializer per type on
        /// first use and reads this value from a fresh instance, so changing it on an existing
        /// object has no effect on parsing.
        /// </summary>
        public string etdSchemaXML = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2011/06/21/eD/DefinicjeTypy/";

        /// <summary>
        /// Each entry keeps the member's own element name and only assigns it the etdSchemaXML
        /// namespace. The entries cover three IdentifierOfNonPhysicalPerson members and two Address
        /// members.
        /// </summary>
        public override XmlAttributeOverrides GetOverridesAttributes()
        {
            var _xmlOverrides = new XmlAttributeOverrides();

            XmlAttributes _xmlAttributes = new XmlAttributes();
            XmlElementAttribute _xmlElementAttribute = new XmlElementAttribute();
            _xmlElementAttribute.ElementName = "PelnaNazwa";
            _xmlElementAttribute.Namespace = etdSchemaXML;
            _xmlAttributes.XmlElements.Add(_xmlElementAttribute);
            _xmlOverrides.Add(typeof(IdentifierOfNonPhysicalPerson), "PelnaNazwa", _xmlAttributes);

            _xmlAttributes = new XmlAttributes();
            _xmlElementAttribute = new XmlElementAttribute();
            _xmlElementAttribute.ElementName = "NIP";
            _xmlElementAttribute.Namespace = etdSchemaXML;
            _xmlAttributes.XmlElements.Add(_xmlElementAttribute);
            _xmlOverrides.Add(typeof(IdentifierOfNonPhysicalPerson), "NIP", _xmlAttributes);

            _xmlAttributes = new XmlAttributes();
            _xmlElementAttribute = new XmlElementAttribute();
            _xmlElementAttribute.ElementName = "REGON";
            _xmlElementAttribute.Namespace = etdSchemaXML;
            _xmlAttributes.XmlElements.Add(_xmlElementAttribute);
            _xmlOverrides.Add(typeof(IdentifierOfNonPhysicalPerson), "REGON", _xmlAttributes);

            _xmlAttributes = new XmlAttributes();
            _xmlElementAttribute = new XmlElementAttribute();
            _xmlElementAttribute.ElementName = "AdresPol";
            _xmlElementAttribute.Namespace = etdSchemaXML;
            _xmlAttributes.XmlElements.Add(_xmlElementAttribute);
            _xmlOverrides.Add(typeof(Address), "AdresPol", _xmlAttributes);

            _xmlAttributes = new XmlAttributes();
            _xmlElementAttribute = new XmlElementAttribute();
            _xmlElementAttribute.ElementName = "AdresZagr";
            _xmlElementAttribute.Namespace = etdSchemaXML;
            _xmlAttributes.XmlElements.Add(_xmlElementAttribute);
            _xmlOverrides.Add(typeof(Address), "AdresZagr", _xmlAttributes);

            return _xmlOverrides;
        }

        public override string ExecutionPersonFullName
        {
            get
            {
                return string.Empty;
            }
        }

        public override string AuthorizedPersonFullName
        {
            get
            {
                return string.Empty;
            }
        }

        [XmlElement("Podmiot1")]
        public AnySubjectWithoutAddress2 Subject1 { get; set; }
        [XmlElement("Podmiot2")]
        public IdentifierOfPhysicalPersonWithResidenceAddress Subject2 { get; set; }
        [XmlElement("PozycjeSzczegolowe")]
        public PIT11_23DetailedItems PozycjeSzczegolowe { get; set; }
        [XmlElement("Pouczenie")]
        public string Instruction { get; set; }
        [XmlElement("Zalaczniki")]
        public PIT11Attachments Attachments { get; set; }

        /// <summary>
        /// Both name getters throw if Subject2 or its OsobaFizyczna is missing;
        /// PrintExtraEmplyeeData depends on them.
        /// </summary>
        public override string GetFirstName() => Subject2.OsobaFizyczna.ImiePierwsze;

        public override string GetSurName() => Subject2.OsobaFizyczna.Nazwisko;

        /// <summary>
        /// Writes into the residence address, so Subject2.AdresZamieszkania must exist.
        /// </summary>
        public override void SetCountryToPrint(string countryToPrint)
        {
            Subject2.AdresZamieszkania.CountryCodeStringPrinting = countryToPrint;
        }

        /// <summary>
        /// The non-physical case is checked first, so a subject flagged both ways reports its full
        /// name; with neither flag set the result is empty. Pairs with Subject1ShortNameOrFirstName
        /// below.
        /// </summary>
        public string Subject1FullNameOrSurname
        {
            get
            {
                if (Subject1.IsNonPhysicalPerson)
                {
                    return Subject1.OsobaNiefizyczna.PelnaNazwa;
                }

                if (Subject1.IsPhysicalPerson)
                    return Subject1.OsobaFizyczna.Nazwisko;

                return string.Empty;
            }
        }

        public string Subject1ShortNameOrFirstName
        {
            get
            {
                if (Subject1.IsNonPhysicalPerson)
                {
                    // The short name comes from FirmShortName, set by SetFirmShortName, not from
                    // Subject1's parsed data.
                    return this.FirmShortName;
                }

                if (Subject1.IsPhysicalPerson)
                    return Subject1.OsobaFizyczna.ImiePierwsze;

                return string.Empty;
            }
        }

        public override void SetForeginID(string foreginID)
        {
            Subject2.OsobaFizyczna.KindOfIdentityNumberStringPrinting = foreginID;
        }

        public override void SetCountryOfForeginID(string countryOfForeginID)
        {
            Subject2.OsobaFizyczna.CountryCodeIdentityIssueStringPrinting = countryOfForeginID;
        }

        /// <summary>
        /// Unlike the name accessors, this guards against a missing Subject2 or OsobaFizyczna. An
        /// NIP of exactly 9999999999 becomes empty, which makes IsNIP false and leaves
        /// IdentificationNumber empty when PESEL is also absent.
        /// </summary>
        public override void CheckNipValue()
        {
            if (this.Subject2 != null && this.Subject2.OsobaFizyczna != null && string.Equals(Subject2.OsobaFizyczna.NIP, "9999999999"))
            {
                this.Subject2.OsobaFizyczna.NIP = string.Empty;
            }
        }

        /// <summary>
        /// P_10 code 1 is resident and 2 is non-resident; a missing P_10 element leaves 0, so both
        /// flags are false.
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
        /// One flag per P_28 code 1 to 4; any other value, including the default 0, sets none.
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
        /// Same one-flag-per-code mapping for P_76 codes 1 and 2.
        /// </summary>
        public bool Position76Option1
        {
            get
            {
                return PozycjeSzczegolowe.P_76 == 1;
            }
        }

        public bool Position76Option2
        {
            get
            {
                return PozycjeSzczegolowe.P_76 == 2;
            }
        }

        /// <summary>
        /// Typed with PolishAddress, which is where SetCountryToPrint stores the printable country.
        /// </summary>
        public class IdentifierOfPhysicalPersonWithResidenceAddress
        {
            [XmlElement("OsobaFizyczna")]
            public IdentifierOfPhysicalPerson1 OsobaFizyczna { get; set; }
            [XmlElement("AdresZamieszkania")]
            public PolishAddress AdresZamieszkania { get; set; }
        }

        /// <summary>
        /// The attachment element lives in its own ORD-ZU namespace. IsORDZUAttachment is true only
        /// when that element was present in the parsed XML.
        /// </summary>
        public class PIT11Attachments
        {
            [XmlElement("Zalacznik_ORD-ZU", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2011/10/07/eD/ORDZU/")]
            public ORDZUAttachment ORDZUAttachment { get; set; }
            public bool IsORDZUAttachment => ORDZUAttachment != null;            
        }

    }
}
