/*
 * Declares callbacks that carry a long employee id, plus an int type id for registration.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.Events
{
    public delegate void WindowEditAbsenceEvent(long empId);
    public delegate void WindowRegistrationAbsenceEvent(int typeId, long empId);
}
