/*
 * Additional data of an insured person, tied by ID_InsuredPerson.
 */
namespace PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson
{
    public interface IInsuredPersonAdditionalData
    {
        int ID_InsuredPerson { get; set; }
    }
}
