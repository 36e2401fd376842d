namespace PrilaDex.Payroll.PayerZus.Interfaces
{
    /// <summary>
    /// Shows the wizard importing employees from the payer program.
    /// </summary>
    public interface IPayerUIService
    {
        bool? ShowImportFromPayerZusWizard(string kipDbServerName = null);
    }
}
