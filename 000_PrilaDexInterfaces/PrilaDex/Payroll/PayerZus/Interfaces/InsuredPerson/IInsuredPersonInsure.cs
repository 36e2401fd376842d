namespace PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson
{
    public interface IInsuredPersonInsure
    {
        /// <summary>
        /// A single object per person in IInsuredPerson, linked by ID_InsuredPerson.
        /// </summary>
        int ID_InsuredPerson { get; set; }
    }
}
