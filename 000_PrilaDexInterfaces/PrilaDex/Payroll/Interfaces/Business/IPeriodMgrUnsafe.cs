using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    public interface IPeriodMgrUnsafe
    {
        /// <summary>
        /// First day of the active settlement period.
        /// </summary>
        DateTime? GetActivePeriod();

        DateTime FirstDayPossibleOperateOnEmployee(int empId);

        bool IsDayClosedOrLocked(int empId, DateTime date);
    }
}
