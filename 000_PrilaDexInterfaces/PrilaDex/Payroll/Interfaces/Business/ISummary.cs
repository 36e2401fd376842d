namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native program's summary of the payroll (podsumowanie).
    /// </summary>
    public interface ISummary
    {
    }
}
