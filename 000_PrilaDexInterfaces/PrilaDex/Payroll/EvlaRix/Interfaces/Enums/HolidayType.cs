namespace PrilaDex.Payroll.EvlaRix.Interfaces.Enums
{
    /// <summary>
    /// Kinds of absence (holiday) the HR service knows; the value is sent as the event's type.
    /// </summary>
    public enum HolidayType
    {
        Holiday,
        PaidLeave,
        OvertimeHoliday,
        Reserve,
        SickLeave_AdditionalWork,
    }
}
