/*
 * Declares the figures the statistical reports share. Each figure comes in two forms: a company
 * value as a double, and a per-employee list of ITabResult id/value pairs for a given list of
 * employee ids. The two general Execute methods read any report procedure by name over a
 * GUSCalculatePeriod, while the named getters cover the main workplace, yearly average employment,
 * time actually worked and gross wages from the year's start. GetTableParameter packs employee ids
 * into the table parameter the procedures take.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using PrilaDex.Payroll.GUS.Interfaces.Enums;

namespace PrilaDex.Payroll.GUS.Interfaces
{
    /// <summary>
    /// The figures the statistical reports share, read through the report procedures.
    /// </summary>
    public interface IReportCommon
    {
        /// <summary>
        /// A company figure over the period calcMethod of the date; calcOnLastDayOfYear reads 31 December only.
        /// </summary>
        double ExecuteCompanyProcedure(string procedureName, DateTime date, GUSCalculatePeriod calcMethod, AverageCalcMethod? method = null, bool calcOnLastDayOfYear = false, List<SqlParameter> addParameters = null, CancellationToken? token = null);

        /// <summary>
        /// The same figure per employee of empIds.
        /// </summary>
        List<ITabResult> ExecuteCompanyProcedureForEmployees(string procedureName, DateTime date, GUSCalculatePeriod calcMethod, List<int> empIds, AverageCalcMethod? method = null, bool calcOnLastDayOfYear = false, List<SqlParameter> extraParam = null, CancellationToken? token = null);

        /// <summary>
        /// The employee ids as the procedures' table parameter.
        /// </summary>
        SqlParameter GetTableParameter(List<int> empIds);

        /// <summary>
        /// Company value for the date; this pair takes no averaging method.
        /// </summary>
        double GetCompanyMainWorkplace(DateTime date, CancellationToken? token);

        /// <summary>
        /// Per-employee values for the ids in empIds, as ITabResult pairs.
        /// </summary>
        List<ITabResult> GetEmployeesMainWorkplace(DateTime date, List<int> empIds, CancellationToken? token);

        /// <summary>
        /// Unlike the main-workplace pair, this one needs the averaging method.
        /// </summary>
        double GetCompanyYearAverageEmployment(DateTime date, AverageCalcMethod method, CancellationToken? token);

        List<ITabResult> GetEmployeesYearAverageEmployment(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token);

        /// <summary>
        /// Nullable: the company's time worked may come back without a value.
        /// </summary>
        double? GetCompanyTimeActuallyWorked(DateTime date, AverageCalcMethod method, CancellationToken? token);

        List<ITabResult> GetEmployeesTimeActuallyWorked(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token);

        /// <summary>
        /// The wage figures take only the date, with no averaging method.
        /// </summary>
        double GetGrossWagesFromYearBeginningForCompany(DateTime date, CancellationToken? token);

        List<ITabResult> GetGrossWagesFromYearBeginningForEmployees(DateTime date, List<int> empIds, CancellationToken? token);

        /// <summary>
        /// Nullable company figure, as with time actually worked.
        /// </summary>
        double? GetGrossWagesForFeesFromYearBeginningForCompany(DateTime date, CancellationToken? token);

        List<ITabResult> GetGrossWagesForFeesFromYearBeginningForEmployees(DateTime date, List<int> empIds, CancellationToken? token);

        double GetGrossWagesAdditionalFromYearBeginningForCompany(DateTime date, CancellationToken? token);

        List<ITabResult> GetGrossWagesAdditionalFromYearBeginningForEmployees(DateTime date, List<int> empIds, CancellationToken? token);
    }
}
