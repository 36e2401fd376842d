/*
 * Identity of an insured person. A list of these, from GetInsuredPersonIdentsData, is what
 * GetInsuredPersons takes.
 */
namespace PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson
{
    public interface IInsuredPersonIdentData
    {
        int ID_InsuredPerson { get; set; }

        string Pesel { get; set; }

        string NIP { get; set; }

        string TypeOfDocument { get; set; }

        string SeriesNumberOfDocument { get; set; }

        /// <summary>
        /// Read-only, unlike every other member here.
        /// </summary>
        string GetIdentityStringValue { get; }

        string Surname { get; set; }

        string FirstName { get; set; }

        /// <summary>
        /// Settable text kept beside the identity.
        /// </summary>
        string StatusDescription { get; set; }
    }
}
