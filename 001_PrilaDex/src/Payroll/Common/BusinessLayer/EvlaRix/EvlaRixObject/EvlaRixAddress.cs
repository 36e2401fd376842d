/*
 * Holds a postal address as plain settable strings for IHrAddress; no field is checked or
 * normalised, so any of them may be null or empty.
 */
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.Common.BusinessLayer.EvlaRix.EvlaRixObject
{
    public class EvlaRixAddress : IHrAddress
    {
        public string Street { get; set; }
        public string HouseNumber { get; set; }
        public string ApartmentNumber { get; set; }
        public string ZipCode { get; set; }
        public string Post { get; set; }
        public string Town { get; set; }
        public string Community { get; set; }
        public string Country { get; set; }
        public string Voivodeship { get; set; }
    }
}
