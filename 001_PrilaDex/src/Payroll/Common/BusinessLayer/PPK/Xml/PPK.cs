/*
 * Defines the XML object model for a group contribution document: a PPK root with version markers,
 * a generation timestamp, the employer block and a participant list, plus declaration, correction,
 * change and registration records. The structure follows XmlSerializer conventions. Numeric values
 * live in rounded double or float fields, but they are written through companion string properties
 * with two decimals and an invariant dot. Read-only ...Specified properties drop optional elements
 * whose values are null or empty. REJESTRACJA can also be filled from a ChangedEmployeeData object
 * and checked with Validate, which joins the messages of every failed address check into one
 * string.
 */
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml {
    using System;
    using System.Xml.Serialization;
    using System.Collections.Generic;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.API;
using System.Text.RegularExpressions;
using PrilaDex.Payroll.Common.Interfaces.PPK.Models;
using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// XmlRoot with an empty namespace makes PPK the unqualified root element; XmlSerializerFormat
    /// makes WCF use XmlSerializer instead of DataContractSerializer when this type passes through
    /// a service contract.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    public class PPK
    {
        /// <summary>
        /// Written as an attribute of the root element, separate from the WERSJA child element; XML
        /// names are case-sensitive, so the two do not clash.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string wersja { get; set; }

        public string WERSJA { get; set; }

        public string GENERACJA { get; set; }

        public PRACODAWCA PRACODAWCA { get; set; }

        /// <summary>
        /// Serialized as a DANE_UCZESTNIKA element with one UCZESTNIK child per entry; the
        /// constructor does not create the list, so it stays null until a caller assigns one.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("UCZESTNIK", IsNullable=false)]
        public List<UCZESTNIK> DANE_UCZESTNIKA { get; set; }

        /// <summary>
        /// GENERACJA records when the object was created, not when it is serialized, using the
        /// pattern yyyy-MM-dd HH:mm:ss. On deserialization this constructor runs first, and values
        /// from the XML then replace these defaults.
        /// </summary>
        public PPK()
        {
            this.wersja = "2.00";
            this.WERSJA = "GRUPA_PPK 2.00";
            this.GENERACJA = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class DEKLARACJA : KiPIdentifiable
    {
        /// <summary>
        /// Shared by PROCENT_SKLADKI, which rounds on assignment, and PROCENT_SKLADKIstr, which
        /// reads and writes the XML text; only the string property reaches the XML.
        /// </summary>
        [XmlIgnore]
        protected float fPROCENT_SKLADKI;

        /// <summary>
        /// DataType date writes only the calendar part as yyyy-MM-dd, so any time of day is dropped
        /// from the output.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime DATA_DEKLARACJI { get; set; }

        /// <summary>
        /// Besides being written itself, the type decides through PROCENT_SKLADKIstrSpecified
        /// whether the percentage element appears at all.
        /// </summary>
        public DeclarationType TYP_DEKLARACJI { get; set; }

        [XmlIgnore]
        public float PROCENT_SKLADKI
        {
            get { return fPROCENT_SKLADKI; }
            // The value is rounded to two decimals with midpoints away from zero before it is
            // stored, so 2.125f is kept as 2.13.
            set { fPROCENT_SKLADKI = (float)Math.Round(value, 2, MidpointRounding.AwayFromZero); }
        }

        [XmlElement(ElementName = "PROCENT_SKLADKI")]
        public string PROCENT_SKLADKIstr
        {
            // Always two decimals with a dot, whatever the thread culture: 2.5 becomes "2.50", and
            // an unset value becomes "0.00".
            get { return fPROCENT_SKLADKI.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); }
            // Only digits and one decimal point are accepted, so text with a sign, spaces or a
            // comma fails to parse and TryParse leaves the field at 0. A parsed value skips the
            // rounding that PROCENT_SKLADKI applies.
            set { float.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out fPROCENT_SKLADKI); }
        }

        [XmlIgnore]
        public bool PROCENT_SKLADKIstrSpecified
        {
            get 
            { 
                // XmlSerializer pairs this property with PROCENT_SKLADKIstr by name. The
                // percentage element is therefore written only for
                // ZMIANA_DANYCH_KONTAKTOWO_ADRESOWYCH and REJESTRACJA_PRACOWNIKA declarations and
                // left out for every other type.
                return TYP_DEKLARACJI == DeclarationType.ZMIANA_DANYCH_KONTAKTOWO_ADRESOWYCH
                    || TYP_DEKLARACJI == DeclarationType.REJESTRACJA_PRACOWNIKA;
            }
        }
    }

    /// <summary>
    /// Correction record: the XML carries the period, four amounts as text and UCZ_OBNIZ_SKL_POD,
    /// while the database identifiers, the typed amounts and the nested list stay in memory only.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class KOREKTA : KiPIdentifiable
    {
        [XmlIgnore]
        public int IdCorrection { get; set; }
        [XmlIgnore]
        public int IdContribution { get; set; }

        public string SKL_ZA_OKRES { get; set; }

        /// <summary>
        /// Each of these four fields backs two properties: a rounding double property for code and
        /// a string property for the XML.
        /// </summary>
        [XmlIgnore]
        protected double dUCZ_WAR_POD;

        [XmlIgnore]
        protected double dUCZ_WAR_DOD;

        [XmlIgnore]
        protected double dFIR_WAR_POD;

        [XmlIgnore]
        protected double dFIR_WAR_DOD;

        [XmlIgnore]
        protected string uCZ_OBNIZ_SKL_POD;

        [XmlIgnore]
        public double UCZ_WAR_POD
        {
            get { return dUCZ_WAR_POD; }
            // Rounding happens on assignment, so -0.125 is stored as -0.13 because midpoints move
            // away from zero in both directions.
            set { dUCZ_WAR_POD = Math.Round(value, 2, MidpointRounding.AwayFromZero); }
        }

        [XmlElement(ElementName = "UCZ_WAR_POD")]
        public string UCZ_WAR_PODstr
        {
            // No Specified property exists for the amounts, so all four elements are always
            // written, as "0.00" when never set.
            get { return dUCZ_WAR_POD.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); }
            // A signed value such as "-5.00" does not parse under AllowDecimalPoint alone, so it
            // is read as 0.
            set { double.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out dUCZ_WAR_POD); }
        }

        [XmlIgnore]
        public double UCZ_WAR_DOD
        {
            get { return dUCZ_WAR_DOD; }
            set { dUCZ_WAR_DOD = Math.Round(value, 2, MidpointRounding.AwayFromZero); }
        }

        [XmlElement(ElementName = "UCZ_WAR_DOD")]
        public string UCZ_WAR_DODstr
        {
            get { return dUCZ_WAR_DOD.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); }
            set { double.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out dUCZ_WAR_DOD); }
        }

        [XmlIgnore]
        public double FIR_WAR_POD
        {
            get { return dFIR_WAR_POD; }
            set { dFIR_WAR_POD = Math.Round(value, 2, MidpointRounding.AwayFromZero); }
        }

        [XmlElement(ElementName = "FIR_WAR_POD")]
        public string FIR_WAR_PODstr
        {
            get { return dFIR_WAR_POD.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); }
            set { double.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out dFIR_WAR_POD); }
        }

        [XmlIgnore]
        public double FIR_WAR_DOD
        {
            get { return dFIR_WAR_DOD; }
            set { dFIR_WAR_DOD = Math.Round(value, 2, MidpointRounding.AwayFromZero); }
        }

        [XmlElement(ElementName = "FIR_WAR_DOD")]
        public string FIR_WAR_DODstr
        {
            get { return dFIR_WAR_DOD.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); }
            set { double.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out dFIR_WAR_DOD); }
        }

        /// <summary>
        /// Stored upper-cased, and only when it is N or T in either case: "t" is kept as "T", while
        /// any other value is ignored and the previous value, initially null, remains. A null value
        /// is left out of the XML.
        /// </summary>
        public string UCZ_OBNIZ_SKL_POD
        {
            get { return uCZ_OBNIZ_SKL_POD; }
            set
            {
                var value1 = value.ToUpper();
                if (value1 == "N" || value1 == "T")
                {
                    uCZ_OBNIZ_SKL_POD = value1;
                }
            }
        }

        [XmlIgnore]
        public List<KOREKTA> DANE_KOREKT_FOR_DATABASE { get; set; } = new List<KOREKTA>();
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class DANE_ZMIANA : KiPIdentifiable
    {
        /// <summary>
        /// Only yyyy-MM-dd is written; the two contact strings below have no Specified properties.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime DATA_ZMIANY { get; set; }

        public string KONTAKT_EMAIL { get; set; }

        public string KONTAKT_TEL { get; set; }
    }

    /// <summary>
    /// XmlRoot lets this block also be serialized as a document of its own; inside PPK it appears
    /// as the PRACODAWCA element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class PRACODAWCA 
    {
        public string DOK_TOZ_SYM { get; set; }

        /// <summary>
        /// Every ...Specified property in this class applies one rule: the matching element is
        /// written only when the string is neither null nor empty. An empty string therefore drops
        /// the element instead of producing an empty tag.
        /// </summary>
        [XmlIgnore()]
        public bool DOK_TOZ_SYMSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(DOK_TOZ_SYM);
            }
        }

        public string DOK_TOZ_TYP { get; set; }

        [XmlIgnore()]
        public bool DOK_TOZ_TYPSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(DOK_TOZ_TYP);
            }
        }

        public string KONTAKT { get; set; }

        [XmlIgnore()]
        public bool KONTAKTSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(KONTAKT);
            }
        }

        public string NIP { get; set; }

        [XmlIgnore()]
        public bool NIPSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(NIP);
            }
        }

        public string NR_UMOWY_PPK { get; set; }

        [XmlIgnore()]
        public bool NR_UMOWY_PPKSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(NR_UMOWY_PPK);
            }
        }

        /// <summary>
        /// Kept in memory only; it never reaches the XML.
        /// </summary>
        [XmlIgnore()]
        public string InstitutionName { get; set; }


        public string REGON { get; set; }

        [XmlIgnore()]
        public bool REGONSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(REGON);
            }
        }

    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class NUMER_PPK
    {

        public string ID_PPK { get; set; }

        [XmlIgnore()]
        public bool ID_PPKSpecified
        {
            get
            {
                // Both identifiers are optional, so an object with both strings empty serializes
                // with no child elements.
                return !string.IsNullOrEmpty(ID_PPK);
            }
        }

        public string PZIF_RACH_PPK { get; set; }

        [XmlIgnore()]
        public bool PZIF_RACH_PPKSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(PZIF_RACH_PPK);
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class REJESTRACJA : KiPIdentifiable
    {
        /// <summary>
        /// Backs FIR_SKL_DOD_PROCENT, which rounds on assignment, and FIR_SKL_DOD_PROCENTstr, which
        /// carries the XML text.
        /// </summary>
        [XmlIgnore]
        protected double dFIR_SKL_DOD_PROCENT;

        /// <summary>
        /// A plain string, written unchanged and left out when empty, unlike DATA_ZATRUDNIENIA,
        /// which is a typed date.
        /// </summary>
        public string DATA_OBOWIAZKU { get; set; }

        [XmlIgnore()]
        public bool DATA_OBOWIAZKUSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(DATA_OBOWIAZKU);
            }
        }

        /// <summary>
        /// Nullable so the element can be omitted: without a value the Specified property below
        /// suppresses it, and with a value only yyyy-MM-dd is written.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime? DATA_ZATRUDNIENIA { get; set; }

        [XmlIgnore()]
        public bool DATA_ZATRUDNIENIASpecified
        {
            get
            {
                return DATA_ZATRUDNIENIA.HasValue;
            }
        }

        /// <summary>
        /// In memory only; XmlIgnore leaves it out of the XML.
        /// </summary>
        [XmlIgnore]
        public DateTime? DATA_REJESTRACJI { get; set; }

        public string KONTAKT_EMAIL { get; set; }

        [XmlIgnore()]
        public bool KONTAKT_EMAILSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(KONTAKT_EMAIL);
            }
        }

        public string KONTAKT_TEL { get; set; }

        [XmlIgnore()]
        public bool KONTAKT_TELSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(KONTAKT_TEL);
            }
        }

        /// <summary>
        /// ADR_ZAM_KRAJ, ADR_ZAM_KOD_POCZ, ADR_ZAM_MSC and ADR_ZAM_NR_DOMU have no Specified
        /// property, so an empty string is still written as an empty element. These are the four
        /// fields that Validate requires.
        /// </summary>
        public string ADR_ZAM_KRAJ { get; set; }

        public string ADR_ZAM_KOD_POCZ { get; set; }

        public string ADR_ZAM_POCZ { get; set; }

        [XmlIgnore()]
        public bool ADR_ZAM_POCZSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(ADR_ZAM_POCZ);
            }
        }

        public string ADR_ZAM_MSC { get; set; }

        public string ADR_ZAM_ULICA { get; set; }

        [XmlIgnore()]
        public bool ADR_ZAM_ULICASpecified
        {
            get
            {
                return !String.IsNullOrEmpty(ADR_ZAM_ULICA);
            }
        }

        public string ADR_ZAM_NR_DOMU { get; set; }

        public string ADR_ZAM_NR_MIESZ { get; set; }

        [XmlIgnore()]
        public bool ADR_ZAM_NR_MIESZSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(ADR_ZAM_NR_MIESZ);
            }
        }

        /// <summary>
        /// Every correspondence address field is optional and is written only when non-empty.
        /// </summary>
        public string ADR_KOR_KRAJ { get; set; }

        [XmlIgnore()]
        public bool ADR_KOR_KRAJSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(ADR_KOR_KRAJ);
            }
        }

        public string ADR_KOR_KOD_POCZ { get; set; }

        [XmlIgnore()]
        public bool ADR_KOR_KOD_POCZSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(ADR_KOR_KOD_POCZ);
            }
        }

        public string ADR_KOR_POCZ { get; set; }

        [XmlIgnore()]
        public bool ADR_KOR_POCZSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(ADR_KOR_POCZ);
            }
        }

        public string ADR_KOR_MSC { get; set; }

        [XmlIgnore()]
        public bool ADR_KOR_MSCSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(ADR_KOR_MSC);
            }
        }

        public string ADR_KOR_ULICA { get; set; }

        [XmlIgnore()]
        public bool ADR_KOR_ULICASpecified
        {
            get
            {
                return !String.IsNullOrEmpty(ADR_KOR_ULICA);
            }
        }

        public string ADR_KOR_NR_DOMU { get; set; }

        [XmlIgnore()]
        public bool ADR_KOR_NR_DOMUSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(ADR_KOR_NR_DOMU);
            }
        }

        public string ADR_KOR_NR_MIESZ { get; set; }

        [XmlIgnore()]
        public bool ADR_KOR_NR_MIESZSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(ADR_KOR_NR_MIESZ);
            }
        }

        [XmlIgnore]
        public Double FIR_SKL_DOD_PROCENT
        {
            get { return dFIR_SKL_DOD_PROCENT; }
            set { dFIR_SKL_DOD_PROCENT = Math.Round(value, 2, MidpointRounding.AwayFromZero); }
        }

        [XmlElement(ElementName = "FIR_SKL_DOD_PROCENT")]
        public string FIR_SKL_DOD_PROCENTstr
        {
            // No Specified property exists here, so the element is always written, as "0.00" when
            // nothing was set.
            get { return dFIR_SKL_DOD_PROCENT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); }
            // Parsing follows the same rules as the other amounts: a signed or comma-separated
            // value reads as 0, and a parsed value is stored without rounding.
            set { double.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out dFIR_SKL_DOD_PROCENT); }
        }
        public string FIR_SKL_DOD_OPIS { get; set; }

        [XmlIgnore]
        public bool FIR_SKL_DOD_OPISSpecified
        {
            get { return !String.IsNullOrEmpty(FIR_SKL_DOD_OPIS); }
        }

        /// <summary>
        /// Processing flag kept out of the XML; it starts as false after either constructor.
        /// </summary>
        [XmlIgnore]
        public bool Processed { get; set; }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances when reading XML.
        /// </summary>
        public REJESTRACJA() {
            this.Processed = false;
        }
        /// <summary>
        /// A null object or null Data leaves every field null. Each address block is copied only
        /// when present, so data without Address leaves the ADR_ZAM_ fields null, and Validate then
        /// reports the country, postal code, city and house number as failures.
        /// </summary>
        public REJESTRACJA(ChangedEmployeeData changedEmployeeDataAPI)
        {
            if (changedEmployeeDataAPI?.Data != null) {
                KONTAKT_EMAIL = changedEmployeeDataAPI.Data.Email;
                KONTAKT_TEL = changedEmployeeDataAPI.Data.Phone;
                if (changedEmployeeDataAPI?.Data?.Address != null) {
                    ADR_ZAM_MSC = changedEmployeeDataAPI.Data.Address.City;
                    ADR_ZAM_KRAJ = changedEmployeeDataAPI.Data.Address.CountryCode;
                    ADR_ZAM_NR_MIESZ = changedEmployeeDataAPI.Data.Address.LocalNumber;
                    ADR_ZAM_KOD_POCZ = changedEmployeeDataAPI.Data.Address.PostalCode;
                    ADR_ZAM_ULICA = changedEmployeeDataAPI.Data.Address.Street;
                    ADR_ZAM_NR_DOMU = changedEmployeeDataAPI.Data.Address.StreetNumber;
                }
                if(changedEmployeeDataAPI?.Data?.CorrespondenceAddress != null)
                {
                    ADR_KOR_MSC = changedEmployeeDataAPI.Data.CorrespondenceAddress.City;
                    ADR_KOR_KRAJ = changedEmployeeDataAPI.Data.CorrespondenceAddress.CountryCode;
                    ADR_KOR_NR_MIESZ = changedEmployeeDataAPI.Data.CorrespondenceAddress.LocalNumber;
                    ADR_KOR_KOD_POCZ = changedEmployeeDataAPI.Data.CorrespondenceAddress.PostalCode;
                    ADR_KOR_ULICA = changedEmployeeDataAPI.Data.CorrespondenceAddress.Street;
                    ADR_KOR_NR_DOMU = changedEmployeeDataAPI.Data.CorrespondenceAddress.StreetNumber;
                }
            }
        }

        /// <summary>
        /// Checks the four residence address fields and collects every failure instead of stopping
        /// at the first one. It returns true with an empty message when none fail.
        /// </summary>
        public bool Validate(out string errorMessage)
        {
            errorMessage = String.Empty;
            List<ErrorModel> validationErrors = new List<ErrorModel>();
            if (string.IsNullOrEmpty(this.ADR_ZAM_KRAJ))
            {
                validationErrors.Add(new ErrorModel
                {
                    Field = "REJESTRACJA.ADR_ZAM_KRAJ",
                    FailingValue = this.ADR_ZAM_KRAJ,
                    Message = "Nieprawidłowy kod kraju!"
                });
            }
            
            // The pattern requires exactly two digits, a hyphen and three digits: "12-345" passes,
            // while "12345" and "1-2345" fail.
            var zipPatternRegex = new Regex(@"^\d{2,2}(-)\d{3,3}$");
            // An empty code counts as one error. The format is checked only for a non-empty code
            // whose country is PL in any letter case, so "12345" passes for any other country.
            if (string.IsNullOrEmpty(this.ADR_ZAM_KOD_POCZ))
            {
                validationErrors.Add(new ErrorModel
                {
                    Field = "REJESTRACJA.ADR_ZAM_KOD_POCZ",
                    FailingValue = this.ADR_ZAM_KOD_POCZ,
                    Message = "Nieprawidłowy kod pocztowy!"
                });
            }
            else if (!string.IsNullOrEmpty(this.ADR_ZAM_KRAJ) && this.ADR_ZAM_KRAJ.Equals("PL", StringComparison.InvariantCultureIgnoreCase) && !zipPatternRegex.IsMatch(this.ADR_ZAM_KOD_POCZ))
            {
                validationErrors.Add(new ErrorModel
                {
                    Field = "REJESTRACJA.ADR_ZAM_KOD_POCZ",
                    FailingValue = this.ADR_ZAM_KOD_POCZ,
                    Message = "Nieprawidłowy format kodu pocztowego (np. 12-345)!"
                });
            }
            if (string.IsNullOrEmpty(this.ADR_ZAM_MSC))
            {
                validationErrors.Add(new ErrorModel
                {
                    Field = "REJESTRACJA.ADR_ZAM_MSC",
                    FailingValue = this.ADR_ZAM_MSC,
                    Message = "Niepoprawna wartość miejscowości w adresie zameldowania!"
                });
            }
            if (string.IsNullOrEmpty(this.ADR_ZAM_NR_DOMU))
            {
                validationErrors.Add(new ErrorModel
                {
                    Field = "REJESTRACJA.ADR_ZAM_NR_DOMU",
                    FailingValue = this.ADR_ZAM_NR_DOMU,
                    Message = "Niepoprawna wartość nr domu w adresie zameldowania!"
                });
            }
            // Only each error's Message is used; a missing city and house number yield the two
            // messages joined by ", ", with no separator before the first.
            if(validationErrors.Count > 0)
            {
                foreach (var error in validationErrors)
                {
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessage += ", ";
                    }
                    errorMessage += error.Message;
                }
                return false;
            }
            return true;
        }
    }
}
