/*
 * Holds one address of an insured person and derives display values from it. A five-digit postal
 * code is hyphenated, and a foreign address is read from AnotherCountry, whose part before the
 * first '-' is the country and part after it the postal code. Place, community and street pass
 * through FormatName and e-mail is lower-cased on write.
 */
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;

namespace PrilaDex.Payroll.PayerZus.BusinessLayer.InsuredPerson
{
    public class InsuredPersonAddress : IInsuredPersonAddress
    {
        private string place;
        private string community;
        private string street;
        private string eMail;

        public int ID_InsuredPerson { get; set; }

        public string AddressType { get; set; }

        /// <summary>
        /// PostalCodeData wins when non-empty: "12345" gives "12-345" and any other length comes
        /// back unchanged. Otherwise AnotherCountry such as "DE-10115" gives "10115"; with no '-',
        /// IndexOf returns -1, so the substring starts at 0 and the whole value is returned. Null
        /// when both are empty.
        /// </summary>
        public string PostalCode
        {
            get
            {
                if (!string.IsNullOrEmpty(PostalCodeData))
                {
                    if (PostalCodeData?.Length == 5)
                    {
                        return $"{PostalCodeData.Substring(0, 2)}-{PostalCodeData.Substring(2, 3)}";
                    }
                    return PostalCodeData;
                }
                else if (!string.IsNullOrEmpty(AnotherCountry))
                {
                    return AnotherCountry?.Substring(AnotherCountry.IndexOf('-') + 1);
                }
                return null;
            }
        }

        public string Place
        {
            get
            {
                return place;
            }
            set
            {
                place = value != null ? value.FormatName() : null;
            }
        }

        public string Community
        {
            get
            {
                return community;
            }
            set
            {
                community = value != null ? value.FormatName() : null;
            }
        }
        public string Street
        {
            get
            {
                return street;
            }
            set
            {
                street = value != null ? value.FormatName() : null;
            }
        }

        public string HouseNumber { get; set; }

        public string ApartmentNumber { get; set; }

        public string Country
        {
            get
            {
                if (string.IsNullOrEmpty(AnotherCountry))
                {
                    // No foreign entry means a domestic address, so the code defaults to "PL".
                    return "PL";
                }
                // Text before the first '-'; a value without '-' is returned whole.
                return AnotherCountry.IndexOf('-') < 0 ? AnotherCountry : AnotherCountry.Substring(0, AnotherCountry.IndexOf('-'));
            }
        }

        public string Phone { get; set; }

        public string EMail
        {
            get
            {
                return eMail;
            }
            set
            {
                eMail = value?.ToLower();
            }
        }

        public string PostalCodeData { get; set; }

        public string AnotherCountry { get; set; }
    }
}
