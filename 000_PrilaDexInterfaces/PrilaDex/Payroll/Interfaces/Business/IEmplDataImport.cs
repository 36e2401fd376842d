namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// Employee data read from an import file.
    /// </summary>
    public interface IEmplDataImport : IEmplData
    {
    }
}
