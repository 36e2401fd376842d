/*
 * Base data of an insured person, identified by its ID.
 */
namespace PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson
{
    public interface IInsuredPersonBase
    {
        int ID { get; set; }
    }
}
