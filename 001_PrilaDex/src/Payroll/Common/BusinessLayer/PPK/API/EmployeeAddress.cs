/*
 * A plain employee address with a country code and separate street, street number and local number
 * fields. Unlike AdressData it has no constructor.
 */
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{

    public class EmployeeAddress
    {
        public string CountryCode { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string Street { get; set; }
        public string StreetNumber { get; set; }
        public string LocalNumber { get; set; }
    }
}
