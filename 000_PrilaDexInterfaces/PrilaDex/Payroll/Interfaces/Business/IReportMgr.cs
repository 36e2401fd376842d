namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native program's reports.
    /// </summary>
    public interface IReportMgr
    {
        /// <summary>
        /// Runs the report reportId for the employee.
        /// </summary>
        void RunReport(int empId, int reportId);
    }
}
