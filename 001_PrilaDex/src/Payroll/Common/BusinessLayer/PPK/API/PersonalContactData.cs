/*
 * Describes people linked to a company. PersonalContactData holds basic contact data.
 * RepresentativeContactData holds PESEL, birth date and country of birth.
 * ExtendedPersonalContactData adds a middle name and those same identity fields to a contact.
 * BeneficiaryData extends that with citizenship, tax residency, an identity document and an
 * ExtendedAdressData address. RepresentativeContactData does not derive from PersonalContactData,
 * so it has no email or phone.
 */
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
    public class PersonalContactData
    {
        public PersonalContactData() { }

        public PersonalContactData(string firstName, string lastName, string email, string phone)
        {
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Phone = phone;
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
    }

    public class RepresentativeContactData
    {
        public RepresentativeContactData() { }

        /// <summary>
        /// birthdate is a non-nullable DateTime, so the parameterless constructor leaves Birthdate
        /// at DateTime.MinValue.
        /// </summary>
        public RepresentativeContactData(string firstName, string lastName, string pesel, System.DateTime birthdate, string countryOfBirth)
        {
            FirstName = firstName;
            LastName = lastName;
            PESEL = pesel;
            Birthdate = birthdate;
            CountryOfBirth = countryOfBirth;
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PESEL { get; set; }
        public System.DateTime Birthdate { get; set; }
        public string CountryOfBirth { get; set; }
    }

    public class ExtendedPersonalContactData : PersonalContactData
    {
        public ExtendedPersonalContactData() : base() { }

        /// <summary>
        /// The order differs from the base: middleName follows lastName, and only firstName,
        /// lastName, email and phone go to the base constructor.
        /// </summary>
        public ExtendedPersonalContactData(string firstName, string lastName, string middleName, string email, string phone, 
            string pesel, System.DateTime birthdate, string countryOfBirth)
            : base(firstName, lastName, email, phone)
        {
            MiddleName = middleName;
            PESEL = pesel;
            Birthdate = birthdate;
            CountryOfBirth = countryOfBirth;
        }

        public string MiddleName { get; set; }

        public string PESEL { get; set; }

        public System.DateTime Birthdate { get; set; }
        public string CountryOfBirth { get; set; }
    }

    /// <summary>
    /// Has only the implicit parameterless constructor, so all of its own fields and the inherited
    /// ones are set by the caller.
    /// </summary>
    public class BeneficiaryData : ExtendedPersonalContactData
    {
        public string Citizenship { get; set; }
        public string TaxResidency { get; set; }
        public string IdentityDocumentType { get; set; }
        public string IdentityDocumentNumber { get; set; }
        public ExtendedAdressData Address { get; set; }
    }
}
