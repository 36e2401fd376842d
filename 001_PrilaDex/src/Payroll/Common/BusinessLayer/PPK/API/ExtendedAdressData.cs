/*
 * Two AdressData subclasses. One adds a NotInUse flag, set through its seven-argument constructor.
 * The other adds commune and country and has only a parameterless constructor.
 */
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
    public class AdditionalAdressData : AdressData
    {
        public bool NotInUse { get; set; }

        public AdditionalAdressData() { }

        /// <summary>
        /// notInUse comes first; the remaining six arguments pass to the base constructor in the
        /// same order.
        /// </summary>
        public AdditionalAdressData(bool notInUse, string street, string streetNumber, string flatNumber, string place, 
            string postalcode, string state) : base(street, streetNumber, flatNumber, place, postalcode, state)
        {
            NotInUse = notInUse;
        }
    }

    public class ExtendedAdressData : AdressData
    {
        public string Commune { get; set; }
        public string Country { get; set; }

        public ExtendedAdressData() : base() { }
    }
}
