/*
 * Shorter person identifier with the same date conversion as IdentifierOfPhysicalPerson1, but with
 * no foreign ID fields and no PESEL/NIP selection.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class IdentifierOfPhysicalPerson2
    {
        [XmlElement("NIP")]
        public string NIP { get; set; }
        [XmlElement("ImiePierwsze")]
        public string ImiePierwsze { get; set; }
        [XmlElement("Nazwisko")]
        public string Nazwisko { get; set; }
        [XmlElement("DataUrodzenia")]
        public string DataUrodzenia { get; set; }
        [XmlElement("PESEL")]
        public string PESEL { get; set; }

        public string DateOfBirthProperFormat
        {
            get
            {
                // A date such as 1985-12-31 becomes 31-12-1985; unparseable or null input passes
                // through unchanged.
                var formatedDateOfBirth = DateTime.TryParseExact(DataUrodzenia, "yyyy-MM-dd", null, DateTimeStyles.None, out var dateTime) ? dateTime.ToString("dd-MM-yyyy") : DataUrodzenia;

                return formatedDateOfBirth;
            }
        }
    }
}
