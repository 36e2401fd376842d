namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface IHRsysEventData
    {
        string userIdentifier { get; }

        string holidayIdentifier { get; }

        /// <summary>
        /// The HolidayType value; 0 when the subtype maps to none.
        /// </summary>
        int type { get; }
    }
}
