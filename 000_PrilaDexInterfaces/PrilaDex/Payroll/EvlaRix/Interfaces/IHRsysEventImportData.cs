namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// The holidays the HR service returns.
    /// </summary>
    public interface IHRsysEventImportData
    {
    }
}
