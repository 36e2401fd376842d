using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native program's payroll periods.
    /// </summary>
    public interface IPeriodMgr
    {
        /// <summary>
        /// Empty when the period holding the date is closed; otherwise the name of that open period.
        /// </summary>
        string IsClosedByString(DateTime date);

        /// <summary>
        /// True when the employee's value of the HR component in the range is already accounted.
        /// </summary>
        bool IsAccountedForHrData(long empId, long componentId, DateTime dateFrom, DateTime dateTo);

        /// <summary>
        /// The same for a range whose missing end is open.
        /// </summary>
        bool IsAccountedForHrData(long empId, long componentId, DateTime? dateFrom, DateTime? dateTo);

        /// <summary>
        /// The first day not yet closed for the employee.
        /// </summary>
        DateTime FirstDayPossibleOperateOnEmployee(int empId);
    }
}
