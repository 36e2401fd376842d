/*
 * Models a participant element for XmlSerializer: identity fields plus optional child elements
 * from REJESTRACJA to LISTA_TRANSFEROW. The read-only ...Specified properties follow the
 * serializer's convention of writing an element only when its flag is true. As a result, empty
 * strings are left out instead of being written as empty elements. DATA_UR travels as text, and
 * DATA_UR2 parses it for Validate. Validate gathers every missing or invalid identity field into
 * one comma-separated message and returns false if there is any. ChangedEmployeeDataAPI and the
 * two document dates are marked XmlIgnore and stay in memory.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK.API;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Models;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class UCZESTNIK : KiPIdentifiable
    {

        /// <remarks/>
        public string ID_KADRY { get; set; }

        /// <remarks/>
        public string IMIE { get; set; }

        /// <remarks/>
        public string IMIE_2 { get; set; }

        /// <remarks/>
        [XmlIgnore()]
        public bool IMIE_2Specified
        {
            // Returns false for null or "", which makes XmlSerializer omit IMIE_2. The other
            // string ...Specified getters below work the same way for their own fields.
            get
            {
                return !string.IsNullOrEmpty(this.IMIE_2);
            }
        }

        /// <remarks/>
        public string NAZWISKO { get; set; }

        /// <remarks/>
        public string PLEC { get; set; }

        /// <remarks/>
        [XmlIgnore()]
        public bool PLECSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(this.PLEC);
            }
        }

        /// <remarks/>
        public string OBYW { get; set; }

        /// <remarks/>
        [XmlIgnore()]
        public bool OBYWSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(this.OBYW);
            }
        }

        /// <remarks/>
        public string NR_PESEL { get; set; }

        /// <remarks/>
        [XmlIgnore()]
        public bool NR_PESELSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(this.NR_PESEL);
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public DateTime DATA_UR2
        {
            get
            {
                DateTime parsedDate;
                // Requires exactly the yyyy-MM-dd form. "1985-03-07" gives 7 March 1985, while
                // "07.03.1985", "1985-02-30" or null give DateTime.MinValue, which Validate treats
                // as an invalid birth date.
                var success = DateTime.TryParseExact(DATA_UR, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out parsedDate);
                return success ? parsedDate : DateTime.MinValue;
            }
        }
        /// <remarks/>
        public string DATA_UR { get; set; }

        /// <remarks/>
        public string DOK_TOZ_TYP { get; set; }

        /// <remarks/>
        [XmlIgnore()]
        public bool DOK_TOZ_TYPSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(this.DOK_TOZ_TYP);
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public Nullable<DateTime> DOK_DATA_WYD { get; set; }

        /// <remarks/>
        [XmlIgnore()]
        public Nullable<DateTime> DOK_DATA_WAZ { get; set; }

        /// <remarks/>
        public string DOK_TOZ_SYM { get; set; }

        /// <remarks/>
        [XmlIgnore()]
        public bool PropertyNameSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(this.DOK_TOZ_SYM);
            }
        }
        /// <remarks/>
        public string ID_PPK { get; set; }

        /// <remarks/>
        [XmlIgnore()]
        public bool ID_PPKSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(this.ID_PPK);
            }
        }

        /// <remarks/>
        public string PZIF_RACH_PPK { get; set; }

        /// <remarks/>
        [XmlIgnore()]
        public bool PZIF_RACH_PPKSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(this.PZIF_RACH_PPK);
            }
        }

        /// <remarks/>
        public REJESTRACJA REJESTRACJA { get; set; }

        /// <remarks/>
        public UCZESTNIK_ZMIANA UCZESTNIK_ZMIANA { get; set; }

        /// <remarks/>
        [XmlIgnore()]
        public ChangedEmployeeData ChangedEmployeeDataAPI { get; set; }

        /// <remarks/>
        public DANE_ZMIANA DANE_ZMIANA { get; set; }

        /// <remarks/>
        public SKLADKA SKLADKA { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("KOREKTA", IsNullable = false)]
        public KOREKTA[] DANE_KOREKT { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("DEKLARACJA", IsNullable = false)]
        public DEKLARACJA[] DANE_DEKLARACJI { get; set; }

        /// <remarks/>
        public ZWOLNIENIE ZWOLNIENIE { get; set; }

        /// <remarks/>
        public NUMER_PPK NUMER_PPK { get; set; }

        /// <remarks/>
        [XmlIgnore()]
        public bool NUMER_PPKSpecified
        {
            get
            {
                // A null NUMER_PPK yields false, so no element is written for it.
                return NUMER_PPK != null;
            }
        }

        /// <remarks/>
        public WYPLATA_TRANSFEROWA WYPLATA_TRANSFEROWA { get; set; }

        /// <remarks/>
        public WYPLATA_SRODKOW WYPLATA_SRODKOW { get; set; }

        /// <remarks/>
        public ZWROT ZWROT { get; set; }

        /// <remarks/>
        public ZWROT_SRODKOW ZWROT_SRODKOW { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("TRANSFER", IsNullable = false)]
        public TRANSFER[] LISTA_TRANSFEROW { get; set; }

        /// <summary>
        /// Runs every check before deciding. It returns true only when none fails; otherwise
        /// errorMessage carries all failures in check order.
        /// </summary>
        public bool Validate(out string errorMessage)
        {
            errorMessage = string.Empty;
            List<ErrorModel> errorModelList = new List<ErrorModel>();
            if (string.IsNullOrEmpty(this.IMIE))
                errorModelList.Add(new ErrorModel { Field = "UCZESTNIK.IMIE", FailingValue = this.IMIE, Message = "Imię nie może być puste!" });
            if (string.IsNullOrEmpty(this.NAZWISKO))
                errorModelList.Add(new ErrorModel { Field = "UCZESTNIK.NAZWISKO", FailingValue = this.NAZWISKO, Message = "Nazwisko nie może być puste!" });
            // An empty OBYW is reported here and also makes the PESEL rule below apply.
            if (string.IsNullOrEmpty(this.OBYW))
                errorModelList.Add(new ErrorModel { Field = "UCZESTNIK.OBYW", FailingValue = this.OBYW, Message = "Obywatelstwo nie może być puste!" });
            // Citizenship decides which identifier is required. For an empty or "PL" OBYW (any
            // case), a PESEL is mandatory: OBYW "pl" with no NR_PESEL fails here. OBYW "pl" with a
            // PESEL skips both branches.
            if ((string.IsNullOrEmpty(this.OBYW) || this.OBYW.Equals("PL", StringComparison.InvariantCultureIgnoreCase)) && string.IsNullOrEmpty(this.NR_PESEL))
            {
                errorModelList.Add(new ErrorModel { Field = "UCZESTNIK.NR_PESEL", FailingValue = this.NR_PESEL, Message = "PESEL nie może być pusty!" });
            }
            else if (!string.Equals(this.OBYW, "PL", StringComparison.InvariantCultureIgnoreCase))
            {
                // This branch runs for any OBYW other than "PL", and also for an empty OBYW with a
                // PESEL, because string.Equals with null returns false. OBYW "DE" with DATA_UR
                // "1990-01-31" and DOK_TOZ_SYM filled passes; the same with DATA_UR empty fails on
                // the date.
                if (this.DATA_UR2.Equals(DateTime.MinValue))
                    errorModelList.Add(new ErrorModel { Field = "UCZESTNIK.DATA_UR", FailingValue = DATA_UR, Message = "Nieprawidłowa data urodzenia!" });
                if (string.IsNullOrEmpty(this.DOK_TOZ_SYM) && string.IsNullOrEmpty(this.NR_PESEL))
                    errorModelList.Add(new ErrorModel { Field = "UCZESTNIK.DOK_TOZ_SYM", FailingValue = this.DOK_TOZ_SYM, Message = "Brak danych dokumentu tożsamości!" });
            }
            if (errorModelList.Count > 0)
            {
                // Only Message is joined into the result; Field and FailingValue stay in the local
                // list.
                foreach (var errorModel in errorModelList)
                {
                    if (!string.IsNullOrEmpty(errorMessage))
                        errorMessage += ", ";
                    errorMessage += errorModel.Message;
                }
                return false;
            }
            return true;
        }
    }
}
