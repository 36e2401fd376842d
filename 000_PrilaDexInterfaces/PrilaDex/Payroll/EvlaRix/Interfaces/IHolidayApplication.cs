namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// One leave application kept by the HR service.
    /// </summary>
    public interface IHolidayApplication
    {
    }
}
