/*
 * Maps a person identifier element, including an optional foreign ID number, its kind and issuing
 * country. It also holds two printing strings that Declaration subtypes set through SetForeginID
 * and SetCountryOfForeginID.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class IdentifierOfPhysicalPerson1
    {
        [XmlElement("NIP")]
        public string NIP { get; set; }
        
        [XmlElement("PESEL")]
        public string PESEL { get; set; }
        
        [XmlElement("ImiePierwsze")]
        public string ImiePierwsze { get; set; }
        
        [XmlElement("Nazwisko")]
        public string Nazwisko { get; set; }
        
        [XmlElement("DataUrodzenia")]
        public string DataUrodzenia { get; set; }

        [XmlElement("NrId")]
        public ValueWithPosition<string> NrId { get; set; }

        public string KindOfIdentityNumberStringPrinting { get; set; }

        [XmlElement("RodzajNrId")]
        public ValueWithPosition<string> RodzajNrId { get; set; }

        public string CountryCodeIdentityIssueStringPrinting { get; set; }

        [XmlElement("KodKrajuWydania")]
        public ValueWithPosition<string> KodKrajuWydania { get; set; }

        public bool IsPESEL => !string.IsNullOrEmpty(PESEL);
        public bool IsNIP => !string.IsNullOrEmpty(NIP);
        /// <summary>
        /// PESEL takes precedence: with both set it returns PESEL, with only NIP set it returns
        /// NIP, and with neither it returns NIP as stored, possibly null.
        /// </summary>
        public string IdentificationNumber => !IsPESEL ? NIP : PESEL;

        public string DateOfBirthProperFormat
        {
            get
            {
                // Converts 2001-03-09 to 09-03-2001; any text not in exact yyyy-MM-dd form,
                // including null, is returned unchanged.
                var formatedDateOfBirth = DateTime.TryParseExact(DataUrodzenia, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out var dateTime) ? dateTime.ToString("dd-MM-yyyy") : DataUrodzenia;

                return formatedDateOfBirth;
            }
        }
    }
}
