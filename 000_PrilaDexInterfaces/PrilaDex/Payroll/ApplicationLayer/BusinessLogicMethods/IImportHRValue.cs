namespace PrilaDex.Payroll.ApplicationLayer.BusinessLogicMethods
{
    /// <summary>
    /// The native program's import of HR values.
    /// </summary>
    public interface IImportHRValue
    {
    }
}
