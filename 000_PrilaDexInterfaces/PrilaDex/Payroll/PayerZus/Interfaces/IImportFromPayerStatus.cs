namespace PrilaDex.Payroll.PayerZus.Interfaces
{
    /// <summary>
    /// Outcome of saving one insured person as an employee; code 0 is success.
    /// </summary>
    public interface IImportFromPayerStatus
    {
        int ID_InsuredPerson { get; set; }

        short StatusCode { get; set; }

        string GetStatusDescription();
    }
}
