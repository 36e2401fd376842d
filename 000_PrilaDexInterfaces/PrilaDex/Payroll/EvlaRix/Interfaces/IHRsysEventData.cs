namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface IHRsysEventData
    {
        string userIdentifier { get; }

        string holidayIdentifier { get; }

        /// <summary>
        /// The HolidayType value; a subtype no kind lists counts as Holiday.
        /// </summary>
        int type { get; }
    }
}
