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
        [FilterableElement((int)ExtraAbsence.Annual_leave)]
        Holiday = 1,
        [FilterableElement((int)ExtraAbsence.Paid_leave)]
        PaidLeave,
        [FilterableElement((int)ExtraAbsence.Overtime_to_be_paid_out_using_time)]
        OvertimeHoliday,
        [FilterableElement((int)ExtraAbsence.Reserve_domestic)]
        Reserve,
        [FilterableElement((int)ExtraAbsence.Not_included_in_overtime_and_nightwork)]
        SickLeave_AdditionalWork,
    }
}
