namespace PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson
{
    public interface IInsuredPersonWorkCode
    {
        /// <summary>
        /// A single object per IInsuredPerson, tied to it by ID_InsuredPerson.
        /// </summary>
        int ID_InsuredPerson { get; set; }
    }
}
