/*
 * Maps the root element of a PIT-11 declaration onto an object that holds its detailed positions
 * as strings, and exposes values derived from that object. XmlSerializer attributes map the root
 * and the Podmiot1, Podmiot2, PozycjeSzczegolowe, Pouczenie and Zalaczniki elements.
 * GetOverridesAttributes returns XmlAttributeOverrides that give members of the shared subject,
 * identifier and address types their element names and namespaces for this form. The name,
 * info-number, residency and option properties read PozycjeSzczegolowe and the two subjects, so
 * those must be filled before the properties are used.
 */
using PrilaDex.Common;
using PrilaDex.PIT.BusinessLayer.FieldNames;
using PrilaDex.PIT.BusinessLayer.Helper;
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    /// <summary>
    /// Root element name and namespace. The namespace equals tnsSchemaXML, so both must change
    /// together.
    /// </summary>
    [XmlRoot("Deklaracja", Namespace = "http://crd.gov.pl/wzor/2020/11/13/10091/")]
    public class PIT11_26DeclarationFieldNames : Declaration<PIT11_26DeclarationFieldNames>
    {
        /// <summary>
        /// Namespace for AdresPol, AdresZagr and every member of both physical-person identifier
        /// types overridden below.
        /// </summary>
        public string etdSchemaXML = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2020/07/06/eD/DefinicjeTypy/";
        /// <summary>
        /// Namespace for PelnaNazwa and NIP of a non-physical person and for Podmiot1's
        /// OsobaFizyczna and OsobaNiefizyczna members; it repeats the XmlRoot namespace.
        /// </summary>
        public string tnsSchemaXML = "http://crd.gov.pl/wzor/2020/11/13/10091/";
        /// <summary>
        /// Builds a new set of fifteen overrides on each call, one element name plus namespace for
        /// each type and member pair, with no pair added twice. Each pair gets its own
        /// XmlAttributes instance because the overrides keep a reference to the object they are
        /// given. Reusing one instance would stack a second element attribute onto a member that is
        /// already registered. For XmlSerializer, an override replaces whatever XML attributes that
        /// member declares in its own class.
        /// </summary>
        public override XmlAttributeOverrides GetOverridesAttributes()
        {
            XmlAttributeOverrides xOver = new XmlAttributeOverrides();
            XmlAttributes Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute PelnaNazwa = new XmlElementAttribute();
            PelnaNazwa.ElementName = "PelnaNazwa";
            PelnaNazwa.Namespace = tnsSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(PelnaNazwa);

            // The full name of a non-physical person goes into the form namespace, not the
            // definitions namespace.
            xOver.Add(typeof(IdentifierOfNonPhysicalPerson), "PelnaNazwa", Podmiot1_AdresPol);

            Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute NIP = new XmlElementAttribute();
            NIP.ElementName = "NIP";
            NIP.Namespace = tnsSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(NIP);

            // NIP depends on the subject type. Here it is in tnsSchemaXML, while both
            // physical-person identifier types below put their NIP in etdSchemaXML.
            xOver.Add(typeof(IdentifierOfNonPhysicalPerson), "NIP", Podmiot1_AdresPol);

            Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute AdresPol = new XmlElementAttribute();
            AdresPol.ElementName = "AdresPol";
            AdresPol.Namespace = etdSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(AdresPol);

            // AdresPol and AdresZagr are registered separately, so each keeps its own element name
            // in the shared definitions namespace.
            xOver.Add(typeof(Address), "AdresPol", Podmiot1_AdresPol);

            Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute AdresZagr = new XmlElementAttribute();
            AdresZagr.ElementName = "AdresZagr";
            AdresZagr.Namespace = etdSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(AdresZagr);

            xOver.Add(typeof(Address), "AdresZagr", Podmiot1_AdresPol);


            Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute OsobaFizyczna1 = new XmlElementAttribute();
            OsobaFizyczna1.ElementName = "OsobaFizyczna";
            OsobaFizyczna1.Namespace = tnsSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(OsobaFizyczna1);

            // Podmiot1's OsobaFizyczna stays in the form namespace; OsobaNiefizyczna gets the same
            // treatment further down.
            xOver.Add(typeof(AnySubjectWithoutAddress2), "OsobaFizyczna", Podmiot1_AdresPol);

            Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute NIP1 = new XmlElementAttribute();
            NIP1.ElementName = "NIP";
            NIP1.Namespace = etdSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(NIP1);

            // The next four overrides cover IdentifierOfPhysicalPerson2, all in etdSchemaXML.
            xOver.Add(typeof(IdentifierOfPhysicalPerson2), "NIP", Podmiot1_AdresPol);

            Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute ImiePierwsze = new XmlElementAttribute();
            ImiePierwsze.ElementName = "ImiePierwsze";
            ImiePierwsze.Namespace = etdSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(ImiePierwsze);

            xOver.Add(typeof(IdentifierOfPhysicalPerson2), "ImiePierwsze", Podmiot1_AdresPol);

            Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute Nazwisko = new XmlElementAttribute();
            Nazwisko.ElementName = "Nazwisko";
            Nazwisko.Namespace = etdSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(Nazwisko);

            xOver.Add(typeof(IdentifierOfPhysicalPerson2), "Nazwisko", Podmiot1_AdresPol);

            Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute DataUrodzenia = new XmlElementAttribute();
            DataUrodzenia.ElementName = "DataUrodzenia";
            DataUrodzenia.Namespace = etdSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(DataUrodzenia);

            xOver.Add(typeof(IdentifierOfPhysicalPerson2), "DataUrodzenia", Podmiot1_AdresPol);

            Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute OsobaNiefizyczna = new XmlElementAttribute();
            OsobaNiefizyczna.ElementName = "OsobaNiefizyczna";
            OsobaNiefizyczna.Namespace = tnsSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(OsobaNiefizyczna);

            xOver.Add(typeof(AnySubjectWithoutAddress2), "OsobaNiefizyczna", Podmiot1_AdresPol);

            Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute NIP2 = new XmlElementAttribute();
            NIP2.ElementName = "NIP";
            NIP2.Namespace = etdSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(NIP2);

            // IdentifierOfPhysicalPerson1, the type of Podmiot2's OsobaFizyczna in this class,
            // gets the same four members plus PESEL, again all in etdSchemaXML.
            xOver.Add(typeof(IdentifierOfPhysicalPerson1), "NIP", Podmiot1_AdresPol);

            Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute PESEL = new XmlElementAttribute();
            PESEL.ElementName = "PESEL";
            PESEL.Namespace = etdSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(PESEL);

            xOver.Add(typeof(IdentifierOfPhysicalPerson1), "PESEL", Podmiot1_AdresPol);

            Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute ImiePierwsze1 = new XmlElementAttribute();
            ImiePierwsze1.ElementName = "ImiePierwsze";
            ImiePierwsze1.Namespace = etdSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(ImiePierwsze1);

            xOver.Add(typeof(IdentifierOfPhysicalPerson1), "ImiePierwsze", Podmiot1_AdresPol);

            Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute Nazwisko1 = new XmlElementAttribute();
            Nazwisko1.ElementName = "Nazwisko";
            Nazwisko1.Namespace = etdSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(Nazwisko1);

            xOver.Add(typeof(IdentifierOfPhysicalPerson1), "Nazwisko", Podmiot1_AdresPol);

            Podmiot1_AdresPol = new XmlAttributes();
            XmlElementAttribute DataUrodzenia1 = new XmlElementAttribute();
            DataUrodzenia1.ElementName = "DataUrodzenia";
            DataUrodzenia1.Namespace = etdSchemaXML;
            Podmiot1_AdresPol.XmlElements.Add(DataUrodzenia1);

            xOver.Add(typeof(IdentifierOfPhysicalPerson1), "DataUrodzenia", Podmiot1_AdresPol);

            return xOver;
        }

        /// <summary>
        /// Joins the execution person's name, surname and work position only when
        /// PozycjeSzczegolowe.HasAnyValue() is true, meaning an amount position P_29 to P_74 or
        /// P_83 to P_88 is filled or P_89 is non-zero. Otherwise the result is empty even when the
        /// name parts are set. Empty parts are skipped: A, B, C gives "A B, C"; only C gives "C";
        /// nothing gives "".
        /// </summary>
        public override string ExecutionPersonFullName
        {
            get
            {
                // HasAnyValue is called on PozycjeSzczegolowe, so that property has to be set
                // before this getter runs.
                if (PozycjeSzczegolowe.HasAnyValue())
                {
                    StringBuilder bld = new StringBuilder();

                    if (!string.IsNullOrEmpty(ExecutionPersonName))
                    {
                        bld.Append(ExecutionPersonName);
                    }

                    if (!string.IsNullOrEmpty(ExecutionPersonSurname))
                    {
                        // A separator is written only when the builder already holds text, so a
                        // missing first name never leaves a leading space.
                        if (bld.Length > 0)
                        {
                            bld.Append(" ");
                        }
                        bld.Append(ExecutionPersonSurname);
                    }

                    // The comma also follows a lone surname: surname B with position C gives "B,
                    // C".
                    if (!string.IsNullOrEmpty(ExecutionPersonWorkPosition))
                    {
                        if (bld.Length > 0)
                        {
                            bld.Append(", ");
                        }
                        bld.Append(ExecutionPersonWorkPosition);
                    }

                    return bld.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same joining rule as ExecutionPersonFullName but is gated by
        /// HasAuthorizedPersonFullName, which looks at P_75 to P_82 instead of the amount
        /// positions. Each of the two names therefore appears independently of the other.
        /// </summary>
        public override string AuthorizedPersonFullName
        {
            get
            {
                if (PozycjeSzczegolowe.HasAuthorizedPersonFullName())
                {
                    StringBuilder bld = new StringBuilder();

                    if (!string.IsNullOrEmpty(AuthorizedPersonFirstName))
                    {
                        bld.Append(AuthorizedPersonFirstName);
                    }

                    if (!string.IsNullOrEmpty(AuthorizedPersonSurname))
                    {
                        if (bld.Length > 0)
                        {
                            bld.Append(" ");
                        }
                        bld.Append(AuthorizedPersonSurname);
                    }

                    if (!string.IsNullOrEmpty(AuthorizedPersonWorkPosition))
                    {
                        if (bld.Length > 0)
                        {
                            bld.Append(", ");
                        }
                        bld.Append(AuthorizedPersonWorkPosition);
                    }

                    return bld.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a suffix from P_5. A positive value becomes an underscore plus at least two
        /// digits: 3 gives "_03", 12 gives "_12", 123 gives "_123". Null, zero or a negative value
        /// gives an empty string.
        /// </summary>
        public override string GetInfoNumber()
        {
            string infNum = string.Empty;
            if (PozycjeSzczegolowe.P_5.HasValue)
            {
                if (PozycjeSzczegolowe.P_5.Value > 0)
                {
                    infNum = "_" + PozycjeSzczegolowe.P_5.Value.ToString("D2");
                }
            }
            return infNum;
        }

        /// <summary>
        /// Backing field for Subject1; the setter goes through it so that it can adjust the
        /// assigned object.
        /// </summary>
        private AnySubjectWithoutAddress2 subject1;
        [XmlElement("Podmiot1")]
        public AnySubjectWithoutAddress2 Subject1
        {
            get { return subject1; }
            // Each assignment clears OsobaNiefizycznaREGONSpecified on the new object. Under
            // XmlSerializer's xxxSpecified convention, such a false flag leaves its member out
            // when writing. Assigning null throws, because the setter dereferences value.
            set { subject1 = value; subject1.OsobaNiefizycznaREGONSpecified = false; }
        }

        /// <summary>
        /// Taxpayer data with residence address. GetFirstName, GetSurName, SetCountryToPrint,
        /// SetForeginID and SetCountryOfForeginID all reach through it, so it must be set before
        /// they run.
        /// </summary>
        [XmlElement("Podmiot2")]
        public IdentifierOfPhysicalPersonWithResidenceAddress Subject2 { get; set; }

        /// <summary>
        /// Detailed positions held as strings; the full-name, info-number, residency and option
        /// properties all read from it.
        /// </summary>
        [XmlElement("PozycjeSzczegolowe")]
        public PIT11_26DetailedItemsNames PozycjeSzczegolowe { get; set; }

        [XmlElement("Pouczenie")]
        public string Instruction { get; set; }

        /// <summary>
        /// Optional attachments; IsORDZUAttachment reports whether the ORD-ZU attachment is
        /// present.
        /// </summary>
        [XmlElement("Zalaczniki")]
        public PIT11Attachments Attachments { get; set; }

        public override string GetFirstName()
        {
            return Subject2.OsobaFizyczna.ImiePierwsze;
        }

        public override string GetSurName()
        {
            return Subject2.OsobaFizyczna.Nazwisko;
        }

        /// <summary>
        /// Writes only the printing country on the residence address, so AdresZamieszkania must
        /// already exist.
        /// </summary>
        public override void SetCountryToPrint(string countryToPrint)
        {
            Subject2.AdresZamieszkania.CountryCodeStringPrinting = countryToPrint;
        }

        /// <summary>
        /// Returns the full name for a non-physical Subject1, the surname for a physical one, and
        /// an empty string otherwise. The non-physical test runs first, so it wins if both flags
        /// are true.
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
        /// Pairs with Subject1FullNameOrSurname and checks in the same order. It returns the firm
        /// short name for a non-physical subject, the first name for a physical one, and an empty
        /// string otherwise.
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
        /// Content of Podmiot2: the taxpayer's identifier and Polish residence address.
        /// </summary>
        public class IdentifierOfPhysicalPersonWithResidenceAddress
        {
            [XmlElement("OsobaFizyczna")]
            public IdentifierOfPhysicalPerson1 OsobaFizyczna { get; set; }

            private PolishAddress adresZamieszkania;
            [XmlElement("AdresZamieszkania")]
            public PolishAddress AdresZamieszkania
            {
                get { return adresZamieszkania; }
                // Assigning an address clears its PocztaSpecified flag, the same pattern as
                // Subject1. A null address throws here.
                set { adresZamieszkania = value; adresZamieszkania.PocztaSpecified = false; }
            }
        }

        public class PIT11Attachments
        {
            /// <summary>
            /// The ORD-ZU attachment element lives in its own namespace, separate from both schema
            /// fields of the outer class.
            /// </summary>
            [XmlElement("Zalacznik_ORD-ZU", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2020/07/06/eD/ORDZU/")]
            public ORDZUAttachment ORDZUAttachment { get; set; }

            public bool IsORDZUAttachment
            {
                get
                {
                    return this.ORDZUAttachment != null;
                }
            }
        }

        /// <summary>
        /// Writes the printing text for the kind of identity number on Subject2's person, which
        /// must already be set.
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
        /// Blanks Subject2's NIP in place when it equals that literal exactly (ordinal comparison).
        /// Any other value, including null, is left unchanged, and nothing happens when Subject2 or
        /// its OsobaFizyczna is missing.
        /// </summary>
        public override void CheckNipValue()
        {
            if (Subject2 != null && Subject2.OsobaFizyczna != null && string.Equals(Subject2.OsobaFizyczna.NIP, "9999999999"))
            {
                this.Subject2.OsobaFizyczna.NIP = string.Empty;
            }
        }
        /// <summary>
        /// P_10 uses 1 for resident and 2 for non-resident. Any other value, such as the default 0,
        /// makes both TaxpayerIsResident and TaxpayerIsNonResident false.
        /// </summary>
        public bool TaxpayerIsResident
        {
            get
            {
                return (PozycjeSzczegolowe.P_10 == 1);
            }
        }

        public bool TaxpayerIsNonResident
        {
            get
            {
                return (PozycjeSzczegolowe.P_10 == 2);
            }
        }

        /// <summary>
        ///  ( 28. Y ) — Zaznaczyć pole „Y”, jeżeli za poprzednie lata, o których mowa w art. 34 ust. 6 ustawy, złożona została co najmniej jedna deklaracja albo wniosek
        /// </summary>
        public bool Position28Option1
        {
            // P_28 holds a single code, so at most one of the four Position28Option properties is
            // true, and 0 makes all of them false.
            get
            {
                return (this.PozycjeSzczegolowe.P_28 == 1);
            }
        }

        /// <summary>
        ///  WYPEŁNIA SIĘ W PRZYPADKU WYPLATY ZALICZKI |
        ///      P_28 Usługi niepubliczne |  Y | Zaznaczyć pole „Y”, jeżeli informacja PIT-11 dotyczy usług niepublicznych realizowanych w formie pozaszkolnych zajęć
        ///                                       | sportowych oraz pozaszkolnych zajęć z zakresu nauki języków obcych
        /// </summary>
        public bool Position28Option2
        {
            get
            {
                return (this.PozycjeSzczegolowe.P_28 == 2);
            }
        }

        /// <summary>
        /// (28. A) — Zaznaczyć pole „Y”, jeżeli zostało złożone oświadczenie, o którym mowa w art. 81 ust. 22 ustawy, dotyczące sprawowania bezpośredniej opieki nad dzieckiem / dziećmi w roku podatkowym, za który składana jest informacja PIT-11
        /// </summary>
        public bool Position28Option3
        {
            get
            {
                return (this.PozycjeSzczegolowe.P_28 == 3);
            }
        }

        /// <summary>
        /// (28. B) — Zaznaczyć pole „Y”, jeżeli zostało złożone oświadczenie, o którym mowa w art. 81 ust. 27 ustawy, dotyczące samotnego wychowywania co najmniej jednego dziecka w roku podatkowym, za który składana jest informacja PIT-11.
        /// </summary>
        public bool Position28Option4
        {
            get
            {
                return (this.PozycjeSzczegolowe.P_28 == 4);
            }
        }

        /// <summary>
        /// (89. 1) — Zaznaczyć pole „X”, jeżeli dokonano korekty informacji PIT-11.
        /// </summary>
        public bool Position89Option1
        {
            // P_89 likewise gives at most one of the two options. Other values give neither,
            // although any non-zero P_89 still counts in HasAnyValue.
            get
            {
                return (this.PozycjeSzczegolowe.P_89 == 1);
            }
        }

        /// <summary>
        /// (89. 2) — Zaznaczyć pole „X”, jeżeli informacja PIT-11 jest składana w związku z otrzymaniem przez płatnika w trakcie roku podatkowego korekty informacji PIT-11 od płatnika, który dokonał wypłaty należności
        /// </summary>
        public bool Position89Option2
        {
            get
            {
                return (this.PozycjeSzczegolowe.P_89 == 2);
            }
        }
    }
}
