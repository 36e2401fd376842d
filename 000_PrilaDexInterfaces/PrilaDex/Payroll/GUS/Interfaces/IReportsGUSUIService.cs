using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.GUS.Interfaces
{
    /// <summary>
    /// The statistical reports (DG-1, Z-03, Z-06) the shell opens from its menu.
    /// </summary>
    public interface IReportsGUSUIService
    {
        /// <summary>
        /// Shows the parameters dialog for the date's periods; the reports' layouts are read from
        /// repcDirectory and cover the listed employees.
        /// </summary>
        bool? ShowGusReportParamsDialog(DateTime date, string repcDirectory, List<int> empListemployeeList, string footerText);
    }
}
