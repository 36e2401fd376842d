/*
 * A family member of an insured person, tied by ID_InsuredPerson, with name, PESEL, NIP and an
 * identity document's type and series number.
 */
namespace PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson
{
    public interface IInsuredPersonFamilyPerson
    {
        int ID_InsuredPerson { get; set; }

        string FirstName { get; set; }

        string Surname { get; set; }

        string Pesel { get; set; }

        string NIP { get; set; }

        string TypeOfDocument { get; set; }

        string SeriesNumberOfDocument { get; set; }
    }
}
