namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native program's period being worked on.
    /// </summary>
    public interface IPeriodItem
    {
    }
}
