/*
 * A holiday returned by GetHoliday: its identifier and status, both text.
 */
namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface IHoliday
    {
        string holidayIdentifier { get; }

        string status { get; }
    }
}
