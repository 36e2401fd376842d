/*
 * Declares callbacks that pass a single date, or an int employee id with a begin and end date.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Events
{
    public delegate void SetBirthdayData(System.DateTime dateTime);
    public delegate void WindowAbsenceListEvent(int idEmp, System.DateTime dateBegin, System.DateTime dateEnd);
}
