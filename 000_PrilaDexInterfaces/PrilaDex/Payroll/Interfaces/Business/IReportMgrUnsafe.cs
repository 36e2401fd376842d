using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    public interface IReportMgrUnsafe
    {
        /// <summary>
        /// Runs the report for the employee over the dates.
        /// </summary>
        void RunReport(int empId, int reportId, DateTime dateFrom, DateTime dateTo);
    }
}
