using System;
using System.Collections.Generic;
using System.Threading;
using PrilaDex.Payroll.GUS.Interfaces.Enums;
using PrilaDex.Reports.Interfaces;

namespace PrilaDex.Payroll.GUS.Interfaces
{
    /// <summary>
    /// Builds the reports of a statement, in the order they are shown: the employees' details
    /// (when asked for) before the totals.
    /// </summary>
    public interface IReportParametersService
    {
        Queue<IParmetrsReport> GetZ03ReportParameters(IZ03Report z03Report, AverageCalcMethod averageCalcMethod, DateTime lastDayOfGusPeriod, bool showDataForEmployees, List<int> employeeListId, IReportMetricData reportContent, string repixPath, CancellationToken token);

        Queue<IParmetrsReport> GetZ06ReportParameters(IZ06Report z06Report, AverageCalcMethod averageCalcMethod, DateTime lastDayOfGusPeriod, bool showDataForEmployees, List<int> employeeListId, IReportMetricData reportContent, string repixPath, CancellationToken token);

        Queue<IParmetrsReport> GetDG1ReportParameters(IDG1Report dG1Report, AverageCalcMethod averageCalcMethod, DateTime lastDayOfGusPeriod, bool showDataForEmployees, List<int> employeeListId, IReportMetricData reportContent, string repixPath, CancellationToken token);
    }
}
