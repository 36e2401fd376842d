using System;
using System.Collections.Generic;
using System.Threading;
using PrilaDex.Payroll.GUS.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.GUS.Interfaces
{
    /// <summary>
    /// The figures of the Z-03 (quarter) statement.
    /// </summary>
    public interface IZ03Report
    {
        /// <summary>
        /// The company's figures for the period of the date.
        /// </summary>
        IZ03MainData GetData(DateTime date, AverageCalcMethod method, CancellationToken? token);

        /// <summary>
        /// The same figures for each of the employees.
        /// </summary>
        List<IZ03EmployeeData> GetDataForEmployees(DateTime date, AverageCalcMethod method, List<IEmplData> empData, CancellationToken? token);
    }
}
