/*
 * Shares the root element, namespace overrides, subject setters and helper properties of
 * PIT11_25Declaration, but PozycjeSzczegolowe is a PIT11_25DetailedItemsNames whose items are
 * text. For those items, having a value means non-empty text rather than non-zero. P_5, P_10, P_28
 * and P_89 are still compared as numbers. Apart from CheckNipValue, every helper dereferences
 * PozycjeSzczegolowe, Subject1 or Subject2 directly, so they must be filled before names, flags or
 * print fields are used.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    [XmlRoot("Deklaracja", Namespace = "http://crd.gov.pl/wzor/2020/07/10/9720/")]
    public class PIT11_25DeclarationFieldNames : Declaration<PIT11_25DeclarationFieldNames>
    {
        /// <summary>
        /// Backing store for Subject1, letting its setter reset the REGON flag each time.
        /// </summary>
        private AnySubjectWithoutAddress2 subject1;

        /// <summary>
        /// URI given to address elements and to the NIP, PESEL, first-name, surname and birth-date
        /// elements of both physical-person identifiers.
        /// </summary>
        public string etdSchemaXML = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2020/07/06/eD/DefinicjeTypy/";

        /// <summary>
        /// Matches the XmlRoot namespace. It holds the subject wrappers, and the full name and NIP
        /// of a non-physical person.
        /// </summary>
        public string tnsSchemaXML = "http://crd.gov.pl/wzor/2020/07/10/9720/";

        /// <summary>
        ///  Use this to get all types to serialize which have other namespaces
        /// </summary>
        public override XmlAttributeOverrides GetOverridesAttributes()
        {
            // Each entry replaces all XML attributes of one type member, so the element name is
            // repeated next to the namespace. The same name can land in different namespaces per
            // type: PelnaNazwa and NIP of a non-physical person go to tns, while the
            // physical-person NIP goes to etd.
            XmlAttributeOverrides xmlOverRides = new XmlAttributeOverrides();

            // Each member gets its own XmlAttributes, so entries never share an element list.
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

            // The wrapper elements OsobaFizyczna and OsobaNiefizyczna remain in tns; only the
            // identifier fields beneath them move to etd.
            attributes = new XmlAttributes();
            attributes.XmlElements.Add(new XmlElementAttribute { ElementName = "OsobaFizyczna", Namespace = tnsSchemaXML });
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

            // Members not listed keep the attributes declared on their own types.
            return xmlOverRides;
        }

        /// <summary>
        /// Each assignment clears OsobaNiefizycznaREGONSpecified, so that, under the Specified
        /// convention, no REGON element is written for a non-physical subject. The setter
        /// dereferences the value, so a null assignment is not allowed.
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
        /// Taxpayer block that the first-name and surname getters, print setters and CheckNipValue
        /// go through.
        /// </summary>
        [XmlElement("Podmiot2")]
        public IdentifierOfPhysicalPersonWithResidenceAddress Subject2 { get; set; }

        /// <summary>
        /// Text-valued detailed items, whose emptiness checks gate the two full-name properties.
        /// P_5, P_10, P_28 and P_89 on it remain numeric.
        /// </summary>
        [XmlElement("PozycjeSzczegolowe")]
        public PIT11_25DetailedItemsNames PozycjeSzczegolowe { get; set; }

        [XmlElement("Pouczenie")]
        public string Instruction { get; set; }

        /// <summary>
        /// Leaving this null omits Zalaczniki from the serialized XML.
        /// </summary>
        [XmlElement("Zalaczniki")]
        public PIT11Attachments Attachments { get; set; }

        #region Methods

        /// <summary>
        /// Empty unless PozycjeSzczegolowe.HasAnyValue finds a non-empty item. Otherwise it joins
        /// name and surname with a space and adds the work position after ", ", skipping empty
        /// parts. With surname "B" and position "C" only, the result is "B, C".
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
                        // The separator depends on what is already written, so text never starts
                        // with a space or comma.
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
        /// Same assembly as the execution person's name, over the authorized-person fields, gated
        /// by HasAuthorizedPersonFullName on P_75 to P_82. Only a position "C" gives "C".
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
        /// A positive P_5 becomes an underscore plus at least two digits: 7 gives "_07" and 40
        /// gives "_40". A null, zero or negative value gives an empty string.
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
        /// Needs Subject2 and its OsobaFizyczna to be set, as does GetSurName.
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
        /// Writes to the residence address, which must exist.
        /// </summary>
        public override void SetCountryToPrint(string countryToPrint)
        {
            this.Subject2.AdresZamieszkania.CountryCodeStringPrinting = countryToPrint;
        }

        /// <summary>
        /// Checks the non-physical kind first: a firm gives its full name, a person their surname,
        /// and neither gives an empty string.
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
                // A firm's short name is taken from the base class FirmShortName rather than from
                // Subject1.
                if (this.Subject1.IsNonPhysicalPerson)
                {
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
        /// Both foreign-ID setters fill StringPrinting fields on an existing OsobaFizyczna of
        /// Subject2.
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
        /// Does nothing when Subject2 or its OsobaFizyczna is missing. Only a NIP equal to the
        /// ten-nines string is cleared to empty; null and other values are untouched.
        /// </summary>
        public override void CheckNipValue()
        {
            if (this.Subject2 != null && this.Subject2.OsobaFizyczna != null && string.Equals(this.Subject2.OsobaFizyczna.NIP, "9999999999"))
            {
                this.Subject2.OsobaFizyczna.NIP = string.Empty;
            }
        }

        /// <summary>
        /// P_10 = 1 marks a resident and 2 a non-resident; any other value makes both properties
        /// false.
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
        /// A flag is true only for its exact option number: P_28 = 1 sets only Position28Option1,
        /// and an unlisted value sets none.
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
        /// P_89 has two options under the same rule.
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
        /// Identity and residence address of the taxpayer, with a parameterless constructor for
        /// XmlSerializer.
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
            /// Setting the address clears PocztaSpecified so that the Poczta element is omitted;
            /// the value must not be null.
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
        /// The attachment element uses a namespace of its own.
        /// </summary>
        public class PIT11Attachments
        {
            [XmlElement("Zalacznik_ORD-ZU", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2020/07/06/eD/ORDZU/")]
            public ORDZUAttachment ORDZUAttachment { get; set; }

            /// <summary>
            /// Read-only, so XmlSerializer skips it; it reports whether the ORD-ZU attachment is
            /// set.
            /// </summary>
            public bool IsORDZUAttachment { get { return this.ORDZUAttachment != null; } }
        }

        #endregion Nested Classes
    }

}
