// Stands in for the native program's reports (IReportMgr): it prints nothing and keeps the runs.
using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class ReportMgr : IReportMgr
    {
        /// <summary>
        /// Runs in order: employee id, report id.
        /// </summary>
        public List<Tuple<int, int>> Runs { get; } = new List<Tuple<int, int>>();

        public void RunReport(int empId, int reportId)
        {
            Runs.Add(Tuple.Create(empId, reportId));
        }
    }
}
