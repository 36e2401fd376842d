/*
 * Models a participant-change element whose identity fields mirror UCZESTNIK. DATA_ZMIANY and
 * DATA_UR are DateTime values written as xs:date. There are no ...Specified flags, so null strings
 * are omitted but empty strings are written as empty elements. Validate applies the same
 * citizenship-based rules as UCZESTNIK.Validate and returns the failures as one comma-separated
 * message.
 */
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
    public class UCZESTNIK_ZMIANA : KiPIdentifiable
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime DATA_ZMIANY { get; set; }

        /// <remarks/>
        public string ID_KADRY { get; set; }

        /// <remarks/>
        public string IMIE { get; set; }

        /// <remarks/>
        public string IMIE_2 { get; set; }

        /// <remarks/>
        public string NAZWISKO { get; set; }

        /// <remarks/>
        public string PLEC { get; set; }        

        /// <remarks/>
        public string OBYW { get; set; }


        /// <remarks/>
        public string NR_PESEL { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime DATA_UR { get; set; }

        /// <remarks/>
        public string DOK_TOZ_TYP { get; set; }

        /// <remarks/>
        public string DOK_TOZ_SYM { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Nullable<DateTime> DOK_DATA_WYD { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Nullable<DateTime> DOK_DATA_WAZ { get; set; }

        public bool Validate(out string errorMessage)
        {
            errorMessage = string.Empty;
            List<ErrorModel> errorModelList = new List<ErrorModel>();
            if (string.IsNullOrEmpty(this.IMIE))
                errorModelList.Add(new ErrorModel { Field = "UCZESTNIK_ZMIANA.IMIE", FailingValue = this.IMIE, Message = "Imię nie może być puste!" });
            if (string.IsNullOrEmpty(this.NAZWISKO))
                errorModelList.Add(new ErrorModel { Field = "UCZESTNIK_ZMIANA.NAZWISKO", FailingValue = this.NAZWISKO, Message = "Nazwisko nie może być puste!" });
            if (string.IsNullOrEmpty(this.OBYW))
                errorModelList.Add(new ErrorModel { Field = "UCZESTNIK_ZMIANA.OBYW", FailingValue = this.OBYW, Message = "Obywatelstwo nie może być puste!" });
            // Same split as in UCZESTNIK: an empty or "PL" OBYW requires NR_PESEL. Any other
            // value, or an empty OBYW with a PESEL, falls through to the birth date and document
            // checks.
            if ((string.IsNullOrEmpty(this.OBYW) || this.OBYW.Equals("PL", StringComparison.InvariantCultureIgnoreCase)) && string.IsNullOrEmpty(this.NR_PESEL))
            {
                errorModelList.Add(new ErrorModel { Field = "UCZESTNIK_ZMIANA.NR_PESEL", FailingValue = this.NR_PESEL, Message = "PESEL nie może być pusty!" });
            }
            else if (!string.Equals(this.OBYW, "PL", StringComparison.InvariantCultureIgnoreCase))
            {
                // An unassigned DATA_UR is default(DateTime), which equals DateTime.MinValue, so a
                // foreign participant with no birth date fails here. FailingValue holds that date
                // formatted in the current culture.
                if (this.DATA_UR.Equals(DateTime.MinValue))
                    errorModelList.Add(new ErrorModel { Field = "UCZESTNIK_ZMIANA.DATA_UR", FailingValue = this.DATA_UR.ToString(), Message = "Nieprawidłowa data urodzenia!" });
                if (string.IsNullOrEmpty(this.DOK_TOZ_SYM) && string.IsNullOrEmpty(this.NR_PESEL))
                    errorModelList.Add(new ErrorModel { Field = "UCZESTNIK_ZMIANA.DOK_TOZ_SYM", FailingValue = this.DOK_TOZ_SYM, Message = "Brak danych dokumentu tożsamości!" });
            }
            if (errorModelList.Count > 0)
            {
                // Messages are joined with ", " in check order, and false is returned as soon as
                // the list is non-empty.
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
