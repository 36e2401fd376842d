/*
 * Holds a postal address as six free-text strings with no validation. The parameterless
 * constructor leaves every field null, and the six-argument constructor assigns them in the order
 * they are declared.
 */
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
    public class AdressData
    {
        public string Street { get; set; }
        public string StreetNumber { get; set; }
        public string FlatNumber { get; set; }
        public string Place { get; set; }
        public string Postalcode { get; set; }
        public string State { get; set; }

        public AdressData() { }

        /// <summary>
        /// Arguments go straight into the properties in parameter order, all as strings, so
        /// swapping two arguments still compiles without warning.
        /// </summary>
        public AdressData(string street, string streetNumber, string flatNumber, string place, string postalcode, string state)
        {
            Street = street;
            StreetNumber = streetNumber;
            FlatNumber = flatNumber;
            Place = place;
            Postalcode = postalcode;
            State = state;
        }
    }
}
