namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// Loads the PPK repositories once the main frame is shown.
    /// </summary>
    public interface IPpkLoader
    {
    }
}
