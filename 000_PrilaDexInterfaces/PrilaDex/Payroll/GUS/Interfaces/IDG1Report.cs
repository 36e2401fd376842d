using System;
using System.Collections.Generic;
using System.Threading;
using PrilaDex.Payroll.GUS.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.GUS.Interfaces
{
    /// <summary>
    /// The figures of the DG-1 (month) statement.
    /// </summary>
    public interface IDG1Report
    {
        /// <summary>
        /// The company's figures for the period of the date.
        /// </summary>
        IDG1Data GetData(DateTime date, AverageCalcMethod method, CancellationToken? token);

        /// <summary>
        /// The same figures for each of the employees.
        /// </summary>
        IEnumerable<IDG1DataEmployee> GetDataForEmployees(DateTime date, AverageCalcMethod method, List<IEmplData> empData, CancellationToken? token);
    }
}
