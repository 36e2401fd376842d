using PrilaDex.Payroll.Absences.Definitions;
using PrilaDex.Payroll.Interfaces.Attributes;

namespace PrilaDex.Payroll.EvlaRix.Interfaces.Enums
{
    /// <summary>
    /// Kinds of absence (holiday) the HR service knows; the value is sent as the event's type.
    /// The attribute lists the calendar subtypes a kind stands for.
    /// </summary>
    public enum HolidayType
    {
        Holiday,
        PaidLeave,
        [FilterableElement((int)ExtraAbsence.Overtime_to_be_paid_out_using_time)]
        OvertimeHoliday,
        [FilterableElement((int)ExtraAbsence.Reserve_domestic)]
        Reserve,
        SickLeave_AdditionalWork,
    }
}
