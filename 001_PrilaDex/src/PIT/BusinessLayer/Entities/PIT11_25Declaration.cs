/*
 * Models one declaration for XmlSerializer under the root element Deklaracja, holding the subject
 * blocks, the numeric detailed items, the instruction text and the attachments.
 * GetOverridesAttributes returns per-member namespace overrides for the shared subject, identifier
 * and address types, placing each child element in either the tns or the etd namespace. The name
 * properties, option flags, GetInfoNumber and the print setters read PozycjeSzczegolowe, Subject1
 * or Subject2 without null checks, so those members must be filled first. The two full-name
 * properties join base-class name fields, but only when the detailed items report content.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    [XmlRoot("Deklaracja", Namespace = "http://crd.gov.pl/wzor/2020/07/10/9720/")]
    public class PIT11_25Declaration : Declaration<PIT11_25Declaration>
    {
        /// <summary>
        /// Backing store for Subject1, so that the setter can clear the REGON flag on every
        /// assignment.
        /// </summary>
        private AnySubjectWithoutAddress2 subject1;

        /// <summary>
        /// Namespace URI that GetOverridesAttributes assigns to both address elements and to the
        /// NIP, PESEL, name and birth-date elements of the two physical-person identifier types.
        /// </summary>
        public string etdSchemaXML = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2020/07/06/eD/DefinicjeTypy/";

        /// <summary>
        /// Same URI as the XmlRoot namespace. It keeps the subject wrapper elements, and the full
        /// name and NIP of a non-physical person, in the declaration's own namespace.
        /// </summary>
        public string tnsSchemaXML = "http://crd.gov.pl/wzor/2020/07/10/9720/";

        /// <summary>
        ///  Use this to get all types to serialize which have other namespaces
        /// </summary>
        public override XmlAttributeOverrides GetOverridesAttributes()
        {
            // An override replaces every XML attribute on its member, so each entry restates the
            // element name as well as the namespace. Overrides are keyed by type and member, not
            // by element name alone: NIP on IdentifierOfNonPhysicalPerson goes to tnsSchemaXML,
            // while NIP on both physical-person identifiers goes to etdSchemaXML.
            XmlAttributeOverrides xmlOverRides = new XmlAttributeOverrides();

            // A fresh XmlAttributes is built for each member, so no two entries share one element
            // list.
            var attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "PelnaNazwa", Namespace = tnsSchemaXML });
            xmlOverRides.Add(typeof(IdentifierOfNonPhysicalPerson), "PelnaNazwa", attributes);

            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "NIP", Namespace = tnsSchemaXML });
            xmlOverRides.Add(typeof(IdentifierOfNonPhysicalPerson), "NIP", attributes);

            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "AdresPol", Namespace = etdSchemaXML });
            xmlOverRides.Add(typeof(Address), "AdresPol", attributes);

            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "AdresZagr", Namespace = etdSchemaXML });
            xmlOverRides.Add(typeof(Address), "AdresZagr", attributes);

            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "OsobaFizyczna", Namespace = tnsSchemaXML });
            // OsobaFizyczna and OsobaNiefizyczna of the subject wrapper stay in tns, while the
            // identifier fields inside them are moved to etd by the entries that follow.
            xmlOverRides.Add(typeof(AnySubjectWithoutAddress2), "OsobaFizyczna", attributes);

            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "NIP", Namespace = etdSchemaXML });
            xmlOverRides.Add(typeof(IdentifierOfPhysicalPerson2), "NIP", attributes);

            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "ImiePierwsze", Namespace = etdSchemaXML });
            xmlOverRides.Add(typeof(IdentifierOfPhysicalPerson2), "ImiePierwsze", attributes);

            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "Nazwisko", Namespace = etdSchemaXML });
            xmlOverRides.Add(typeof(IdentifierOfPhysicalPerson2), "Nazwisko", attributes);

            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "DataUrodzenia", Namespace = etdSchemaXML });
            xmlOverRides.Add(typeof(IdentifierOfPhysicalPerson2), "DataUrodzenia", attributes);

            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "OsobaNiefizyczna", Namespace = tnsSchemaXML });
            xmlOverRides.Add(typeof(AnySubjectWithoutAddress2), "OsobaNiefizyczna", attributes);

            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "NIP", Namespace = etdSchemaXML });
            xmlOverRides.Add(typeof(IdentifierOfPhysicalPerson1), "NIP", attributes);

            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "PESEL", Namespace = etdSchemaXML });
            xmlOverRides.Add(typeof(IdentifierOfPhysicalPerson1), "PESEL", attributes);

            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "ImiePierwsze", Namespace = etdSchemaXML });
            xmlOverRides.Add(typeof(IdentifierOfPhysicalPerson1), "ImiePierwsze", attributes);

            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "Nazwisko", Namespace = etdSchemaXML });
            xmlOverRides.Add(typeof(IdentifierOfPhysicalPerson1), "Nazwisko", attributes);

            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "DataUrodzenia", Namespace = etdSchemaXML });
            xmlOverRides.Add(typeof(IdentifierOfPhysicalPerson1), "DataUrodzenia", attributes);

            // Only the members listed above are overridden; any other member keeps the attributes
            // declared on its own type.
            return xmlOverRides;
        }

        /// <summary>
        /// Assigning also sets OsobaNiefizycznaREGONSpecified to false; under the XmlSerializer
        /// Specified-suffix convention, this keeps the REGON element of a non-physical subject out
        /// of the output. The setter dereferences the value, so null must not be assigned.
        /// </summary>
        [XmlElement("Podmiot1")]
        public AnySubjectWithoutAddress2 Subject1
        {
            get
            {
                return this.subject1;
            }
            set
            {
                this.subject1 = value;
                this.subject1.OsobaNiefizycznaREGONSpecified = false;
            }
        }

        /// <summary>
        /// Taxpayer block; GetFirstName, GetSurName, SetCountryToPrint, both foreign-ID setters and
        /// CheckNipValue all read through it.
        /// </summary>
        [XmlElement("Podmiot2")]
        public IdentifierOfPhysicalPersonWithResidenceAddress Subject2 { get; set; }

        /// <summary>
        /// Numeric detailed items. Its HasAnyValue and HasAuthorizedPersonFullName gate the name
        /// properties, P_5 feeds GetInfoNumber, and P_10, P_28 and P_89 drive the option flags
        /// below.
        /// </summary>
        [XmlElement("PozycjeSzczegolowe")]
        public PIT11_25DetailedItems PozycjeSzczegolowe { get; set; }

        [XmlElement("Pouczenie")]
        public string Instruction { get; set; }

        /// <summary>
        /// Optional; a null value leaves the Zalaczniki element out of the serialized output.
        /// </summary>
        [XmlElement("Zalaczniki")]
        public PIT11Attachments Attachments { get; set; }

        #region Methods

        /// <summary>
        /// Returns an empty string unless PozycjeSzczegolowe.HasAnyValue is true. Otherwise it
        /// joins the non-empty base values: name and surname with a space, then the work position
        /// after a comma and space. With name "A", no surname and position "B", the result is "A,
        /// B".
        /// </summary>
        public override string ExecutionPersonFullName
        {
            get
            {
                if (this.PozycjeSzczegolowe.HasAnyValue())
                {
                    StringBuilder fullName = new StringBuilder();

                    if (!string.IsNullOrEmpty(this.ExecutionPersonName))
                    {
                        fullName.Append(this.ExecutionPersonName);
                    }

                    if (!string.IsNullOrEmpty(this.ExecutionPersonSurname))
                    {
                        // A separator is written only after earlier text, so a missing name leaves
                        // no leading space or comma.
                        if (fullName.Length > 0)
                        {
                            fullName.Append(" ");
                        }

                        fullName.Append(this.ExecutionPersonSurname);
                    }

                    if (!string.IsNullOrEmpty(this.ExecutionPersonWorkPosition))
                    {
                        if (fullName.Length > 0)
                        {
                            fullName.Append(", ");
                        }

                        fullName.Append(this.ExecutionPersonWorkPosition);
                    }

                    return fullName.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Follows the same joining rules as ExecutionPersonFullName over the authorized-person
        /// values, but is gated by HasAuthorizedPersonFullName, which looks only at items P_75 to
        /// P_82. First name "A" and surname "B" with no position give "A B".
        /// </summary>
        public override string AuthorizedPersonFullName
        {
            get
            {
                if (this.PozycjeSzczegolowe.HasAuthorizedPersonFullName())
                {
                    StringBuilder fullName = new StringBuilder();

                    if (!string.IsNullOrEmpty(this.AuthorizedPersonFirstName))
                    {
                        fullName.Append(this.AuthorizedPersonFirstName);
                    }

                    if (!string.IsNullOrEmpty(this.AuthorizedPersonSurname))
                    {
                        if (fullName.Length > 0)
                        {
                            fullName.Append(" ");
                        }

                        fullName.Append(this.AuthorizedPersonSurname);
                    }

                    if (!string.IsNullOrEmpty(this.AuthorizedPersonWorkPosition))
                    {
                        if (fullName.Length > 0)
                        {
                            fullName.Append(", ");
                        }

                        fullName.Append(this.AuthorizedPersonWorkPosition);
                    }

                    return fullName.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a suffix from P_5: a positive value is padded to at least two digits behind an
        /// underscore, so 3 gives "_03", 12 gives "_12" and 123 gives "_123". A null, zero or
        /// negative value gives an empty string.
        /// </summary>
        public override string GetInfoNumber()
        {
            string infoNumber = string.Empty;

            if (this.PozycjeSzczegolowe.P_5.HasValue)
            {
                if (this.PozycjeSzczegolowe.P_5.Value > 0)
                {
                    infoNumber = "_" + this.PozycjeSzczegolowe.P_5.Value.ToString("D2");
                }
            }
         
            return infoNumber;
        }

        /// <summary>
        /// Reads the taxpayer's first name; Subject2 and its OsobaFizyczna must already be set, as
        /// they must for GetSurName.
        /// </summary>
        public override string GetFirstName()
        {
            return this.Subject2.OsobaFizyczna.ImiePierwsze;
        }

        public override string GetSurName()
        {
            return this.Subject2.OsobaFizyczna.Nazwisko;
        }

        /// <summary>
        /// Stores the given string on the residence address, which therefore must exist on
        /// Subject2.
        /// </summary>
        public override void SetCountryToPrint(string countryToPrint)
        {
            this.Subject2.AdresZamieszkania.CountryCodeStringPrinting = countryToPrint;
        }

        /// <summary>
        /// The non-physical check runs first, so a subject reporting both kinds yields the full
        /// name, and one reporting neither yields an empty string. Paired with
        /// Subject1ShortNameOrFirstName, it gives surname and first name for a person, or full and
        /// short name for a firm.
        /// </summary>
        public string Subject1FullNameOrSurname
        {
            get 
            {
                if (this.Subject1.IsNonPhysicalPerson)
                {
                    return this.Subject1.OsobaNiefizyczna.PelnaNazwa;
                }
                else if (this.Subject1.IsPhysicalPerson)
                {
                    return this.Subject1.OsobaFizyczna.Nazwisko;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string Subject1ShortNameOrFirstName
        {
            get
            {
                if (this.Subject1.IsNonPhysicalPerson)
                {
                    // The firm's short name comes from FirmShortName on the base class, not from
                    // the subject data.
                    return this.FirmShortName;
                }
                else if (this.Subject1.IsPhysicalPerson)
                {
                    return this.Subject1.OsobaFizyczna.ImiePierwsze;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// This setter and SetCountryOfForeginID write the StringPrinting fields of the taxpayer's
        /// OsobaFizyczna, which must already exist.
        /// </summary>
        public override void SetForeginID(string foreginID)
        {
            this.Subject2.OsobaFizyczna.KindOfIdentityNumberStringPrinting = foreginID;
        }

        public override void SetCountryOfForeginID(string countryOfForeginID)
        {
            this.Subject2.OsobaFizyczna.CountryCodeIdentityIssueStringPrinting = countryOfForeginID;
        }

        /// <summary>
        /// The only member here that tolerates a missing Subject2 or OsobaFizyczna; in that case it
        /// does nothing. A NIP equal to exactly the ten-nines string becomes empty, while any other
        /// value, including null, is left as is.
        /// </summary>
        public override void CheckNipValue()
        {
            if (this.Subject2 != null && this.Subject2.OsobaFizyczna != null && string.Equals(this.Subject2.OsobaFizyczna.NIP, "9999999999"))
            {
                this.Subject2.OsobaFizyczna.NIP = string.Empty;
            }
        }

        /// <summary>
        /// P_10 selects residence: 1 makes TaxpayerIsResident true, 2 makes TaxpayerIsNonResident
        /// true, and any other value leaves both false.
        /// </summary>
        public bool TaxpayerIsResident
        {
            get { return this.PozycjeSzczegolowe.P_10 == 1; }
        }

        public bool TaxpayerIsNonResident
        {
            get { return this.PozycjeSzczegolowe.P_10 == 2; }
        }

        /// <summary>
        /// Each PositionNNOptionK flag is true only when its item equals K, so at most one flag per
        /// item is true. With P_28 = 3, only Position28Option3 is true; 0 or 5 makes all four
        /// false.
        /// </summary>
        public bool Position28Option1
        {
            get { return this.PozycjeSzczegolowe.P_28 == 1; }
        }

        public bool Position28Option2
        {
            get { return this.PozycjeSzczegolowe.P_28 == 2; }
        }
        
        public bool Position28Option3
        {
            get { return this.PozycjeSzczegolowe.P_28 == 3; }
        }
        
        public bool Position28Option4
        {
            get { return this.PozycjeSzczegolowe.P_28 == 4; }
        }

        /// <summary>
        /// P_89 follows the same rule with two options.
        /// </summary>
        public bool Position89Option1
        {
            get { return this.PozycjeSzczegolowe.P_89 == 1; }
        }

        public bool Position89Option2
        {
            get { return this.PozycjeSzczegolowe.P_89 == 2; }
        }

        #endregion Methods

        #region Nested Classes

        /// <summary>
        /// Taxpayer identity plus residence address; the parameterless constructor lets
        /// XmlSerializer create instances.
        /// </summary>
        public class IdentifierOfPhysicalPersonWithResidenceAddress
        {
            private PolishAddress adresZamieszkania;

            public IdentifierOfPhysicalPersonWithResidenceAddress()
            {
            }

            [XmlElement("OsobaFizyczna")]
            public IdentifierOfPhysicalPerson1 OsobaFizyczna { get; set; }

            /// <summary>
            /// The setter clears PocztaSpecified, which keeps the Poczta element of the address out
            /// of the output. It dereferences the value, so null must not be assigned.
            /// </summary>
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
                    this.adresZamieszkania.PocztaSpecified = false;
                }
            }

        }

        /// <summary>
        /// Wrapper for Zalaczniki; the ORD-ZU attachment is written in its own namespace, apart
        /// from both schema URIs above.
        /// </summary>
        public class PIT11Attachments
        {
            [XmlElement("Zalacznik_ORD-ZU", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2020/07/06/eD/ORDZU/")]
            public ORDZUAttachment ORDZUAttachment { get; set; }

            /// <summary>
            /// Being read-only, this is not written by XmlSerializer; it is true whenever an ORD-ZU
            /// attachment is present.
            /// </summary>
            public bool IsORDZUAttachment { get { return this.ORDZUAttachment != null; } }
        }

        #endregion Nested Classes
    }
}
