using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native manager of work schedules.
    /// </summary>
    public interface IWorkMgr
    {
        void LoadSchedule(int empId, DateTime date);

        /// <summary>
        /// Loads the schedule of the employee set last.
        /// </summary>
        void LoadSchedule(DateTime date);

        void GetWork(ref IInfoPlanPracy infoPlan, int day);
    }
}
