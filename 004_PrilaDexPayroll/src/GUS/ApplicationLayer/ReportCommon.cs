/*
 * Computes company-wide and per-employee figures for statistical payroll reports by running named
 * stored procedures through a parallel procedure manager, one call per chosen date.
 * ExecuteCompanyProcedure and ExecuteCompanyProcedureForEmployees pick a period: one month,
 * quarter to date, January to date, month-end values to date, or year-to-date daily sums. They
 * spread that period over months, often in parallel, and call private month helpers, which run the
 * procedure for every day or for selected days of a month. Employee results are Id/Value rows, and
 * rows that share an Id are merged by summing their values. The named report methods at the end
 * fix the procedure, period and extra parameters, and some of them return nothing outside
 * quarter-end months or divide values by 1000.
 */
using Microsoft.Practices.Unity;
using PrilaDex.Payroll.GUS.BusinessLayer;
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.GUS.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Payroll.GUS.ApplicationLayer
{
    /// <summary>
    /// Implementacja klasy <see cref="IReportCommon"/>
    /// </summary>
    public class ReportCommon : IReportCommon
    {
        #region Konstruktor

        /// <summary>
        /// <inheritdoc cref="ReportCommon"/>
        /// </summary>
        /// <param name="container"></param>
        public ReportCommon(IUnityContainer container)
        {
            // The container is kept in a public field, but only the procedure manager is resolved
            // from it, once, here. Every query in the class goes through that one manager held in
            // procedureManager.
            this.container = container;
            procedureManager = container.Resolve<IStoredProcedureParallelManager>();
        }

        #endregion

        #region Pola, właściwości

        /// <summary>
        /// Kontener
        /// </summary>
        public IUnityContainer container;

        /// <summary>
        /// Managery procedur
        /// </summary>
        private IStoredProcedureParallelManager procedureManager;

        #endregion

        #region Metody

        /// <summary>
        /// Wykonanie procedury dla firmy
        /// </summary>
        /// <param name="procedureName">Nazwa procedury</param>
        /// <param name="date">Data</param>
        /// <param name="addParameters">Dodatkowe parametry</param>
        /// <returns></returns>
        private double GetMonthValueForCompany(string procedureName, DateTime date, List<SqlParameter> addParameters = null, System.Threading.CancellationToken? token = null)
        {
            // A null list of extra parameters is replaced by an empty one, so the copy made below
            // always has a source list.
            if (addParameters == null)
                addParameters = new List<SqlParameter>();

            // The extra parameters are copied into a new list before the date is appended, so the
            // caller's list never gains a date parameter and can be reused for further calls. A
            // null scalar result becomes 0 through GetValueOrDefault.
            return procedureManager.RunProcedureWithSingleResult<double?>(procedureName,
                new List<SqlParameter>(addParameters)
                {
                    new SqlParameter("date", date),
                }.ToArray(),
                token).GetValueOrDefault();
        }

        /// <summary>
        /// Wykonanie procedury dla firmy
        /// </summary>
        /// <param name="procedureName">Nazwa procedury</param>
        /// <param name="date">Data</param>
        /// <param name="addParameters">Dodatkowe parametry</param>
        /// <returns></returns>
        private double GetMonthSumValueForCompany(string procedureName, DateTime date, List<SqlParameter> addParameters = null, System.Threading.CancellationToken? token = null)
        {
            if (addParameters == null)
                addParameters = new List<SqlParameter>();

            // One date is built for each day of the month, and the procedure runs once per day in
            // parallel. Each call gets its own copy of the parameter list with its own date. Null
            // results count as 0, and all daily values are summed. For February 2024 that is 29
            // calls, days 1 to 29, and daily values of 2.0 give 58.0.
            var monthSum = Enumerable.Range(1, DateTime.DaysInMonth(date.Year, date.Month))
                .Select(day => new DateTime(date.Year, date.Month, day))
                .ToList().AsParallel()
                .Select(x => procedureManager.RunProcedureWithSingleResult<double?>(procedureName,
                new List<SqlParameter>(addParameters)
                {
                    new SqlParameter("date", x),
                }.ToArray(),
                token).GetValueOrDefault(0))
                .Sum();
            return monthSum;
        }

        /// <summary>
        /// Wykonanie procedury dla pracowników
        /// </summary>
        /// <param name="procedureName">Nazwa procedury</param>
        /// <param name="date">Data</param>
        /// <param name="empIds">Pracownicy</param>
        /// <param name="addParameters">Dodatkowe parametry</param>
        /// <returns></returns>
        private List<ITabResult> GetValueForEmployees(string procedureName, DateTime date, List<int> empIds, List<SqlParameter> addParameters = null, System.Threading.CancellationToken? token = null)
        {
            // Rows collected here are merged by Id, so the list holds at most one row per
            // employee.
            var rows = new List<ITabResult>();
            if (addParameters == null)
                addParameters = new List<SqlParameter>();

            // The employee ids are passed as a table-valued parameter built by GetTableParameter,
            // together with the copied extra parameters and the single date.
            var vEmpList = procedureManager.RunProcedure<TabResult>(procedureName, new List<SqlParameter>(addParameters)
                {
                    GetTableParameter(empIds),
                new SqlParameter("date", date),
                }.ToArray(), token);

            // A null result from the manager yields an empty list. Rows whose Id is 0 or below are
            // dropped.
            if(vEmpList != null)
                foreach (var itemAdded in vEmpList)
                {
                    if (itemAdded.Id > 0)
                    {
                        // Merging keeps the first row seen for an Id and adds later values into
                        // it, so the returned objects are the procedure's own rows, changed in
                        // place. For rows (7, 2.0) and (7, 3.0), one row (7, 5.0) is returned. The
                        // lookup is a linear search over the rows merged so far.
                        var item = rows.FirstOrDefault(X => X.Id == itemAdded.Id);

                        if (item != null)
                            item.Value += itemAdded.Value;
                        else
                            rows.Add(itemAdded);
                    }
                }
            return rows;
        }

        /// <summary>
        /// Wykonanie procedury dla wszystkich pracowników
        /// </summary>
        /// <param name="procedureName">Nazwa procedury</param>
        /// <param name="date">Data</param>
        /// <param name="empIds">Pracownicy</param>
        /// <param name="addParameters">Dodatkowe parametry</param>
        /// <returns></returns>
        private List<ITabResult> GetMonthSumValueForEmployees(string procedureName, DateTime date, List<int> empIds, List<SqlParameter> addParameters = null, System.Threading.CancellationToken? token = null)
        {
            // Per-employee counterpart of GetMonthSumValueForCompany: values for every day of the
            // month are summed per Id.
            var rows = new List<ITabResult>();
            if (addParameters == null)
                addParameters = new List<SqlParameter>();

            // The employee procedure runs once per day of the month in parallel, and each call
            // builds its own table parameter. The query is lazy and only executes when the loop
            // below enumerates it. Merging into rows therefore happens on the enumerating thread,
            // and the list is never written concurrently.
            var vEmpList = Enumerable.Range(1, DateTime.DaysInMonth(date.Year, date.Month))
                .Select(day => new DateTime(date.Year, date.Month, day))
                .ToList().AsParallel()
                .Select(x => procedureManager.RunProcedure<TabResult>(procedureName, new List<SqlParameter>(addParameters)
                {
                    GetTableParameter(empIds),
                new SqlParameter("date", x),
                }.ToArray(), token));

            // Null daily results are skipped. The remaining rows are summed per Id across all
            // days, and Ids of 0 or below are dropped. An employee with 8.0 on each day of a
            // 30-day month ends with 240.0.
            if (vEmpList != null)
                foreach (var itemsAdded in vEmpList.Where(x => x != null))
                    foreach (var itemAdded in itemsAdded)
                    {
                        if (itemAdded.Id > 0)
                        {
                            var item = rows.FirstOrDefault(X => X.Id == itemAdded.Id);

                            if (item != null)
                                item.Value += itemAdded.Value;
                            else
                                rows.Add(itemAdded);
                        }
                    }

            return rows;
        }

        /// <summary>
        /// Wykonanie procedury średniej dla firmy
        /// </summary>
        /// <param name="procedureName">NAzwa procedury</param>
        /// <param name="date">Data</param>
        /// <param name="method">Metoda</param>
        /// <param name="calcOnLastDayOfYear">Obliczon średnia na ostatni dzień roku ?</param>
        /// <param name="addParameters">Dodatkowe parametry</param>
        /// <returns></returns>
        private double GetMonthAverageValueForCompany(string procedureName, DateTime date, AverageCalcMethod? method = null, bool calcOnLastDayOfYear = false, List<SqlParameter> addParameters = null, System.Threading.CancellationToken? token = null)
        {
            // Computes one month's company average with the chosen scheme. The result stays 0 when
            // method is null, because no case matches.
            var result = 0.0;
            var sum = 0.0;
            // date1 is the last day of the month, so date1.Day equals the number of days in the
            // month. The arithmetic case uses it both as the loop end and as the divisor.
            var date1 = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
            if (addParameters == null)
                addParameters = new List<SqlParameter>();

            // When calcOnLastDayOfYear is set, the month and the method are ignored and the value
            // at 31 December of the date's year is returned.
            if (!calcOnLastDayOfYear)
                switch (method)
                {
                    case AverageCalcMethod.Arithmetic:
                        // Arithmetic runs the procedure sequentially for each day of the month and
                        // checks for cancellation before each call. Null values count as 0, and
                        // the sum is divided by the number of days. For example, 31 daily values
                        // totalling 310 give 10.
                        for (var day = new DateTime(date.Year, date.Month, 1); day <= date1; day = day.AddDays(1.0))
                        {
                            if (token != null)
                                token.Value.ThrowIfCancellationRequested();
                            var dayValue = procedureManager.RunProcedureWithSingleResult<double?>(procedureName, new List<SqlParameter>(addParameters)
                            {
                                new SqlParameter("date", day),
                            }.ToArray(), token);
                            sum += dayValue.HasValue ? dayValue.Value : 0.0;
                        }
                        result = sum / (double)date1.Day;
                        break;
                    // HourlyArithmetic samples three days, the 1st, the 15th and the last, and
                    // returns (first/2 + mid + last/2) / 2. For values 10, 12 and 14 that is (5 +
                    // 12 + 7) / 2 = 12.
                    case AverageCalcMethod.HourlyArithmetic:
                        if (token != null)
                            token.Value.ThrowIfCancellationRequested();
                        var firstDayResult = procedureManager.RunProcedureWithSingleResult<double?>(procedureName, new List<SqlParameter>(addParameters)
                        {
                            new SqlParameter("date", new DateTime(date.Year, date.Month, 1)),
                        }.ToArray(), token);
                        var firstDayValue = firstDayResult.HasValue ? firstDayResult.Value : 0.0;
                        if (token != null)
                            token.Value.ThrowIfCancellationRequested();
                        var midMonthResult = procedureManager.RunProcedureWithSingleResult<double?>(procedureName, new List<SqlParameter>(addParameters)
                        {
                            new SqlParameter("date", new DateTime(date.Year, date.Month, 15)),
                        }.ToArray(), token);
                        var midMonthValue = midMonthResult.HasValue ? midMonthResult.Value : 0.0;
                        if (token != null)
                            token.Value.ThrowIfCancellationRequested();
                        var lastDayResult = procedureManager.RunProcedureWithSingleResult<double?>(procedureName, new List<SqlParameter>(addParameters)
                        {
                            new SqlParameter("date", new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month))),
                        }.ToArray(), token);
                        var lastDayValue = lastDayResult.HasValue ? lastDayResult.Value : 0.0;
                        result = (firstDayValue / 2.0 + midMonthValue + lastDayValue / 2.0) / 2.0;
                        break;
                    // SemiAnnual averages only the first and the last day of the month. Values 10
                    // and 14 give 12, and a null value on either day counts as 0.
                    case AverageCalcMethod.SemiAnnual:
                        if (token != null)
                            token.Value.ThrowIfCancellationRequested();
                        var monthStartResult = procedureManager.RunProcedureWithSingleResult<double?>(procedureName, new List<SqlParameter>(addParameters)
                        {
                            new SqlParameter("date", new DateTime(date.Year, date.Month, 1)),
                        }.ToArray(), token);
                        var monthStartValue = monthStartResult.HasValue ? monthStartResult.Value : 0.0;
                        if (token != null)
                            token.Value.ThrowIfCancellationRequested();
                        var monthEndResult = procedureManager.RunProcedureWithSingleResult<double?>(procedureName, new List<SqlParameter>(addParameters)
                        {
                            new SqlParameter("date", new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month))),
                        }.ToArray(), token);
                        var monthEndValue = monthEndResult.HasValue ? monthEndResult.Value : 0.0;
                        result = (monthStartValue + monthEndValue) / 2.0;
                        break;
                }
            else
            {
                // Year-end path: one call for 31 December of the date's year, whatever the month.
                // A null result becomes 0.
                var yearEndResult = procedureManager.RunProcedureWithSingleResult<double?>(procedureName, new List<SqlParameter>(addParameters)
                {
                    new SqlParameter("date", new DateTime(date.Year, 12, 31)),
                }.ToArray(), token);
                result = yearEndResult.HasValue ? yearEndResult.Value : 0.0;
            }
            return result;
        }

        /// <summary>
        /// Wykonanie średniej dla pracowników
        /// </summary>
        /// <param name="procedureName">NAzwa procedury</param>
        /// <param name="date">Data</param>
        /// <param name="empIds">Pracownicy</param>
        /// <param name="method">Metoda</param>
        /// <param name="calcOnLastDayOfYear">Obliczon średnia na ostatni dzień roku ?</param>
        /// <param name="addParameters">Dodatkowe parametry</param>
        /// <returns></returns>
        private List<ITabResult> GetMonthAverageValueForEmployees(string procedureName, DateTime date, List<int> empIds, AverageCalcMethod? method = null, bool calcOnLastDayOfYear = false, List<SqlParameter> addParameters = null, System.Threading.CancellationToken? token = null)
        {
            // One table parameter with the employee ids is built once here and added to every
            // procedure call in this method.
            var param = GetTableParameter(empIds);
            var result = new List<ITabResult>();
            var rows = new List<ITabResult>();
            var date1 = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
            if (addParameters == null)
                addParameters = new List<SqlParameter>();
            // With calcOnLastDayOfYear set, the month is ignored and the rows for 31 December are
            // returned. Otherwise the averaging scheme is chosen by method, and a null method
            // returns an empty list.
            if (!calcOnLastDayOfYear)
            {
                switch (method)
                {
                    case AverageCalcMethod.Arithmetic:
                        // Arithmetic sums per-day rows per Id over every day of the month, keeping
                        // only Ids above 0. Each total is then divided in place by the number of
                        // days. An employee that appears on only some days is still divided by the
                        // full count, so 20 days of 1.0 in a 30-day month give about 0.667.
                        for (var day = new DateTime(date.Year, date.Month, 1); day <= date1; day = day.AddDays(1.0))
                        {
                            var parameters = new List<SqlParameter>(addParameters)
                            {
                                new SqlParameter("date", day),
                                param,
                            }.ToArray();
                            var tabResultList = procedureManager.RunProcedure<TabResult>(procedureName, parameters, token);
                            if (tabResultList != null)
                                foreach (var itemAdded in tabResultList)
                                {
                                    if (itemAdded.Id > 0)
                                    {
                                        var tabResult = rows.FirstOrDefault(X => X.Id == itemAdded.Id);
                                        if (tabResult != null)
                                            tabResult.Value += itemAdded.Value;
                                        else
                                            rows.Add(itemAdded);
                                    }
                                }
                        }
                        foreach (var tabResult in rows)
                            tabResult.Value /= (double)date1.Day;
                        result = rows;
                        break;
                    // HourlyArithmetic fetches rows for the 1st, the 15th and the last day of the
                    // month and combines them per Id in the dictionary below. No Id filter is
                    // applied in this case.
                    case AverageCalcMethod.HourlyArithmetic:
                        var tabResultList1 = procedureManager.RunProcedure<TabResult>(procedureName, new List<SqlParameter>(addParameters)
                        {
                            new SqlParameter("date", new DateTime(date.Year, date.Month, 1)),
                            param,
                        }.ToArray(), token);
                        var tabResultList2 = procedureManager.RunProcedure<TabResult>(procedureName, new List<SqlParameter>(addParameters)
                        {
                            new SqlParameter("date", new DateTime(date.Year, date.Month, 15)),
                            param,
                        }.ToArray(), token);
                        var tabResultList3 = procedureManager.RunProcedure<TabResult>(procedureName, new List<SqlParameter>(addParameters)
                        {
                            new SqlParameter("date", new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month))),
                            param,
                        }.ToArray(), token);
                        // Each Id collects first/2 + mid + last/2, and the total is halved into a
                        // new TabResult. Values 10, 12 and 14 give 12. An Id missing on one of the
                        // sampled days contributes nothing for that day.
                        var listC = new Dictionary<int, double>();
                        tabResultList1.ForEach(l => listC.Add(l.Id, l.Value / 2.0));
                        tabResultList2.ForEach(l =>
                        {
                            if (listC.ContainsKey(l.Id))
                                listC[l.Id] += l.Value;
                            else
                                listC.Add(l.Id, l.Value);
                        });
                        tabResultList3.ForEach(l =>
                        {
                            if (listC.ContainsKey(l.Id))
                                listC[l.Id] += l.Value / 2.0;
                            else
                                listC.Add(l.Id, l.Value / 2.0);
                        });
                        foreach (var keyValuePair in listC)
                            rows.Add(new TabResult()
                            {
                                Id = keyValuePair.Key,
                                Value = keyValuePair.Value / 2.0
                            });
                        result = rows;
                        break;
                    // SemiAnnual sums first-day and last-day values per Id and halves the sum, so
                    // 10 and 14 give 12. An Id present on only one of the two days gets half of
                    // its single value.
                    case AverageCalcMethod.SemiAnnual:
                        var tabResultList4 = procedureManager.RunProcedure<TabResult>(procedureName, new List<SqlParameter>(addParameters)
                        {
                            new SqlParameter("date", new DateTime(date.Year, date.Month, 1)),
                            param,
                        }.ToArray(), token);
                        var tabResultList5 = procedureManager.RunProcedure<TabResult>(procedureName, new List<SqlParameter>(addParameters)
                        {
                            new SqlParameter("date", new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month))),
                            param,
                        }.ToArray(), token);
                        // The first day's rows seed the dictionary. The last day's rows are added
                        // to existing keys or create new ones.
                        var listS = new Dictionary<int, double>();
                        tabResultList4.ForEach(l => listS.Add(l.Id, l.Value));
                        tabResultList5.ForEach(l =>
                        {
                            if (listS.ContainsKey(l.Id))
                                listS[l.Id] += l.Value;
                            else
                                listS.Add(l.Id, l.Value);
                        });
                        foreach (var keyValuePair in listS)
                            rows.Add(new TabResult()
                            {
                                Id = keyValuePair.Key,
                                Value = keyValuePair.Value / 2.0
                            });
                        result = rows;
                        break;
                }
            }
            else
            {
                // Year-end path: one call for 31 December. Rows with Id above 0 are copied into
                // new TabResult objects instead of being returned directly, so later in-place
                // division by callers does not touch the manager's results.
                var tabResultList = procedureManager.RunProcedure<TabResult>(procedureName, new List<SqlParameter>(addParameters)
                {
                    new SqlParameter("date", new DateTime(date.Year, 12, 31)),
                    param,
                }.ToArray(), token);
                if (tabResultList != null)
                    foreach (var tabResult in tabResultList)
                    {
                        if (tabResult.Id > 0)
                        {
                            var tabResult1 = new TabResult();
                            tabResult1.Id = tabResult.Id;
                            tabResult1.Value = tabResult.Value;
                            rows.Add(tabResult1);
                        }
                    }
                result = rows;
            }
            return result;
        }

        /// <summary>
        /// Pobranie pierwszego miesiąca quatera
        /// </summary>
        /// <param name="date">Data</param>
        /// <returns></returns>
        private int GetFirstMonthOfQater(DateTime date)
        {
            // Maps a month to the first month of its calendar quarter: months 1 to 3 give 1, 4 to
            // 6 give 4, 7 to 9 give 7, and any other month gives 10. May, for instance, yields 4.
            if (date.Month >= 1 && date.Month <= 3)
                return 1;
            if (date.Month >= 4 && date.Month <= 6)
                return 4;
            return date.Month >= 7 && date.Month <= 9 ? 7 : 10;
        }

        /// <summary>
        /// Wykonanie procedury sumującej
        /// </summary>
        /// <param name="procedureName">NAzwa procedury</param>
        /// <param name="date">Data</param>
        /// <param name="addParameters">Dodatkowe parametry</param>
        /// <returns></returns>
        private double ExecuteCompanySumProcedure(string procedureName, DateTime date, List<SqlParameter> addParameters = null, System.Threading.CancellationToken? token = null)
        {
            // Year-to-date sum of daily values. The loop visits the 1st of each month from January
            // through the date's month. Each full month is added, so a date of 15 March sums every
            // day of January, February and all 31 days of March.
            var num = 0.0;
            for (var date1 = new DateTime(date.Year, 1, 1); date1 <= date; date1 = date1.AddMonths(1))
                num += this.GetMonthSumValueForCompany(procedureName, date1, addParameters, token);
            return num;
        }

        /// <summary>
        /// Per-employee year-to-date sum. Each month's daily-summed rows are merged by Id into one
        /// list. No Id filter is applied here, because GetMonthSumValueForEmployees has already
        /// dropped Ids of 0 or below.
        /// </summary>
        private List<ITabResult> ExecuteCompanySumProcedureForEmployees(string procedureName, DateTime date, List<int> empIds, List<SqlParameter> addParameters = null, System.Threading.CancellationToken? token = null)
        {
            var rows = new List<ITabResult>();
            for (var date1 = new DateTime(date.Year, 1, 1); date1 <= date; date1 = date1.AddMonths(1))
            {
                var valueForEmployee = this.GetMonthSumValueForEmployees(procedureName, date1, empIds, addParameters, token);
                if (valueForEmployee != null)
                    foreach (var itemAdded in valueForEmployee)
                    {
                        var ziTabResult = rows.FirstOrDefault(X => X.Id == itemAdded.Id);
                        if (ziTabResult != null)
                            ziTabResult.Value += itemAdded.Value;
                        else
                            rows.Add(itemAdded);
                    }
            }
            return rows;
        }

        /// <inheritdoc cref="IReportCommon.ExecuteCompanyProcedure(string, DateTime, GUSCalculatePeriod, AverageCalcMethod?, bool, List{SqlParameter}, System.Threading.CancellationToken?)"/>
        public double ExecuteCompanyProcedure(string procedureName, DateTime date, GUSCalculatePeriod calcMethod, AverageCalcMethod? method = null, bool calcOnLastDayOfYear = false, List<SqlParameter> addParameters = null, System.Threading.CancellationToken? token = null)
        {
            // Returns 0 for a period value that no case handles.
            var num = 0.0;
            // With calcOnLastDayOfYear set, the period switch is bypassed. The month-average
            // helper then returns the 31 December value.
            if (!calcOnLastDayOfYear)
                switch (calcMethod)
                {
                    case GUSCalculatePeriod.Monthly:
                        // Monthly returns the single month's average by the chosen method, for the
                        // month that contains date.
                        num = this.GetMonthAverageValueForCompany(procedureName, date, method, calcOnLastDayOfYear, addParameters);
                        break;
                    case GUSCalculatePeriod.Quarterly:

                        // Quarterly collects the 1st of each month from the quarter's first month
                        // through the date's month. It averages each month in parallel and divides
                        // the sum by the number of months. For 20 May that is April and May, with
                        // divisor 5 - 4 + 1 = 2.
                        var listQ = new List<DateTime>();
                        for (var date1 = new DateTime(date.Year, this.GetFirstMonthOfQater(date), 1); date1 <= date; date1 = date1.AddMonths(1))
                            listQ.Add(date1);

                        var result = listQ.AsParallel()
                            .Select(x => this.GetMonthAverageValueForCompany(procedureName, x, method, calcOnLastDayOfYear, addParameters))
                            .Sum();
                        num = result / (double)(date.Month - this.GetFirstMonthOfQater(date) + 1);
                        break;
                    case GUSCalculatePeriod.SemiAnnual:
                        // SemiAnnual covers January through the date's month and divides by
                        // date.Month. For June, six monthly averages are summed and divided by 6;
                        // for December the divisor is 12.
                        var listY = new List<DateTime>();
                        for (var date1 = new DateTime(date.Year, 1, 1); date1 <= date; date1 = date1.AddMonths(1))
                            listY.Add(date1);

                        var result1 = listY.AsParallel()
                            .Select(x => this.GetMonthAverageValueForCompany(procedureName, x, method, calcOnLastDayOfYear, addParameters))
                            .Sum();
                        num = result1 / (double)date.Month;
                        break;
                    case GUSCalculatePeriod.Annual:

                        // Annual runs the procedure once per month, from January to the date's
                        // month, on each month's last day. The values are summed, not averaged.
                        // For April that means 31 January, the last day of February, 31 March and
                        // 30 April.
                        var list = new List<DateTime>();
                        for (var date1 = new DateTime(date.Year, 1, 1); date1 <= date; date1 = date1.AddMonths(1))
                            list.Add(date1);

                        var result2 = list.AsParallel()
                            .Select(x => this.GetMonthValueForCompany(procedureName, new DateTime(x.Year, x.Month, DateTime.DaysInMonth(x.Year, x.Month)), addParameters))
                            .Sum();
                        num = result2;
                        break;
                    // YearBeginning adds every daily value of every month up to and including the
                    // date's month.
                    case GUSCalculatePeriod.YearBeginning:
                        num = this.ExecuteCompanySumProcedure(procedureName, date, addParameters, token);
                        break;
                }
            else
                num = this.GetMonthAverageValueForCompany(procedureName, date, method, calcOnLastDayOfYear, addParameters);
            return num;
        }

        /// <inheritdoc cref="IReportCommon.ExecuteCompanyProcedureForEmployees(string, DateTime, GUSCalculatePeriod, List{int}, AverageCalcMethod?, bool, List{SqlParameter}, System.Threading.CancellationToken?)"/>
        public List<ITabResult> ExecuteCompanyProcedureForEmployees(string procedureName, DateTime date, GUSCalculatePeriod calcMethod, List<int> empIds, AverageCalcMethod? method = null, bool calcOnLastDayOfYear = false, List<SqlParameter> addParameters = null, System.Threading.CancellationToken? token = null)
        {
            // result defaults to an empty list, which is returned for a period value that no case
            // handles.
            var result = new List<ITabResult>();
            var rows = new List<ITabResult>();
            // The period cases mirror ExecuteCompanyProcedure, but they merge per-employee rows by
            // Id instead of adding scalars.
            if (!calcOnLastDayOfYear)
                switch (calcMethod)
                {
                    case GUSCalculatePeriod.Monthly:
                        result = this.GetMonthAverageValueForEmployees(procedureName, date, empIds, method, calcOnLastDayOfYear, addParameters);
                        break;
                    case GUSCalculatePeriod.Quarterly:

                        var listQ = new List<DateTime>();
                        for (var date1 = new DateTime(date.Year, this.GetFirstMonthOfQater(date), 1); date1 <= date; date1 = date1.AddMonths(1))
                            listQ.Add(date1);

                        // Per-month employee averages are computed in parallel. The lazy query
                        // runs when the loop enumerates it, so merging happens on the calling
                        // thread. Because the query is unordered, the order of the returned rows
                        // can differ between runs.
                        var itemAdded = listQ.AsParallel()
                            .Select(x => this.GetMonthAverageValueForEmployees(procedureName, x, empIds, method, calcOnLastDayOfYear, addParameters, token));
                        if (itemAdded != null)
                            foreach (var tabResultList in itemAdded.Where(x => x != null))
                                foreach (var source in tabResultList)
                                {
                                    // Rows are merged by Id across the quarter's months. The
                                    // merged objects come from the monthly results and are divided
                                    // in place below by the number of months, which is 2 for 20
                                    // May, even for an Id with rows in only one of them.
                                    var tabResult = rows.FirstOrDefault(X => X.Id.Equals(source.Id));
                                    if (tabResult != null)
                                        tabResult.Value += source.Value;
                                    else
                                        rows.Add(source);
                                }
                        foreach (var tabResult in rows)
                            tabResult.Value /= (double)(date.Month - this.GetFirstMonthOfQater(date) + 1);
                        result = rows;
                        break;
                    case GUSCalculatePeriod.SemiAnnual:

                        var listY = new List<DateTime>();
                        for (var date1 = new DateTime(date.Year, 1, 1); date1 <= date; date1 = date1.AddMonths(1))
                            listY.Add(date1);

                        // January to date: monthly averages are summed per Id and then divided by
                        // date.Month. For June the divisor is 6, even for an employee with rows in
                        // only some of those months.
                        var list = listY.AsParallel()
                            .Select(x => this.GetMonthAverageValueForEmployees(procedureName, x, empIds, method, calcOnLastDayOfYear, addParameters, token));

                        if (list != null)
                            foreach (var tabResultList in list.Where(x => x != null))
                                foreach (var source in tabResultList)
                                {
                                    var tabResult = rows.FirstOrDefault(X => X.Id == source.Id);
                                    if (tabResult != null)
                                        tabResult.Value += source.Value;
                                    else
                                        rows.Add(source);
                                }
                        foreach (var tabResult in rows)
                            tabResult.Value /= (double)date.Month;
                        result = rows;
                        break;
                    case GUSCalculatePeriod.Annual:

                        var listA = new List<DateTime>();
                        for (var date1 = new DateTime(date.Year, 1, 1); date1 <= date; date1 = date1.AddMonths(1))
                            listA.Add(date1);

                        // Annual fetches month-end rows through GetValueForEmployees for every
                        // month to date and sums them per Id without averaging.
                        var valueForEmployees = listA.AsParallel()
                            .Select(x => this.GetValueForEmployees(procedureName, new DateTime(x.Year, x.Month, DateTime.DaysInMonth(x.Year, x.Month)), empIds, addParameters, token));

                        if (valueForEmployees != null)
                            foreach (var tabResultList in valueForEmployees.Where(x => x != null))
                                foreach (var source in tabResultList)
                                {
                                    var tabResult = rows.FirstOrDefault(X => X.Id == source.Id);
                                    if (tabResult != null)
                                        tabResult.Value += source.Value;
                                    else
                                        rows.Add(source);
                                }
                        result = rows;
                        break;
                    case GUSCalculatePeriod.YearBeginning:
                        // YearBeginning sums every daily value per employee for each full month
                        // from January through the date's month.
                        result = this.ExecuteCompanySumProcedureForEmployees(procedureName, date, empIds, addParameters);
                        break;
                }
            else
            {
                // With the flag set, the helper returns copied 31 December rows. They are merged
                // by Id once more before they are returned.
                var valueForEmployees = this.GetMonthAverageValueForEmployees(procedureName, date, empIds, method, calcOnLastDayOfYear, addParameters, token);
                if (valueForEmployees != null)
                    foreach (var itemAdded in valueForEmployees)
                    {
                        var ziTabResult = rows.FirstOrDefault(X => X.Id == itemAdded.Id);
                        if (ziTabResult != null)
                            ziTabResult.Value += itemAdded.Value;
                        else
                            rows.Add(itemAdded);
                    }
                result = rows;
            }
            return result;
        }

        /// <inheritdoc cref="IReportCommon.GetTableParameter(List{int})"/>
        public SqlParameter GetTableParameter(List<int> empIds)
        {
            // Builds the structured parameter "empIds" of server table type [KD].[IntTable], with
            // one int column "id" and one row per id. An empty list sends an empty table,
            // duplicate ids become separate rows, and a null list throws when ForEach is called on
            // it.
            var idsDataTable = new DataTable();
            idsDataTable.Columns.Add("id", typeof(int));
            empIds.ForEach(i => idsDataTable.Rows.Add(i));

            return new SqlParameter("empIds", idsDataTable)
            {
                SqlDbType = SqlDbType.Structured,
                TypeName = "[KD].[IntTable]"
            };
        }

        /// <inheritdoc cref="IReportCommon.GetCompanyMainWorkplace(DateTime, System.Threading.CancellationToken?)"/>
        public double GetCompanyMainWorkplace(DateTime date, System.Threading.CancellationToken? token) =>
         procedureManager.RunProcedureWithSingleResult<int>("[KD].[kd_GUS_POS_DG1_Z03_Z06_CompanyMainWorkplace]", new SqlParameter[1]
         {
                    new SqlParameter("date", new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month)))
         }, token);

        /// <inheritdoc cref="IReportCommon.GetEmployeesMainWorkplace(DateTime, List{int}, System.Threading.CancellationToken?)"/>
        public List<ITabResult> GetEmployeesMainWorkplace(DateTime date, List<int> empIds, System.Threading.CancellationToken? token) =>
          procedureManager.RunProcedure<TabResult>("[KD].[kd_GUS_POS_DG1_Z03_Z06_EmployeesMainWorkplace]", new SqlParameter[2]
          {
                    GetTableParameter(empIds),
                    new SqlParameter("date", new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month)))
          }, token).Select(e => (ITabResult)e).ToList();

        /// <inheritdoc cref="IReportCommon.GetCompanyYearAverageEmployment(DateTime, AverageCalcMethod, System.Threading.CancellationToken?)"/>
        public double GetCompanyYearAverageEmployment(DateTime date, AverageCalcMethod method, System.Threading.CancellationToken? token) =>
          ExecuteCompanyProcedure("[KD].[kd_GUS_POS_DG1_Z03_Z06_SumDayEmployment]", date, GUSCalculatePeriod.SemiAnnual, method, false, new List<SqlParameter>()
         {
                new SqlParameter("arithmetic", method == AverageCalcMethod.Arithmetic ? 1 : 0)
         }, token);

        /// <inheritdoc cref="IReportCommon.GetEmployeesYearAverageEmployment(DateTime, AverageCalcMethod, List{int}, System.Threading.CancellationToken?)"/>
        public List<ITabResult> GetEmployeesYearAverageEmployment(DateTime date, AverageCalcMethod method, List<int> empIds, System.Threading.CancellationToken? token) =>
         ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_DG1_Z03_Z06_DayEmployment]", date, GUSCalculatePeriod.SemiAnnual, empIds, method, false, new List<SqlParameter>()
         {
                new SqlParameter("arithmetic", method == AverageCalcMethod.Arithmetic ? 1 : 0)
         }, token);

        /// <inheritdoc cref="IReportCommon.GetCompanyTimeActuallyWorked(DateTime, AverageCalcMethod, System.Threading.CancellationToken?)"/>
        public double? GetCompanyTimeActuallyWorked(DateTime date, AverageCalcMethod method, System.Threading.CancellationToken? token)
        {
            // Gives no value for months other than March, June, September and December, so this
            // figure exists only at quarter end.
            if (date.Month != 3 && date.Month != 6 && date.Month != 9 && date.Month != 12)
                return new double?();
            // Sums every daily value from January through the date's month (YearBeginning) and
            // divides by 1000. The "arithmetic" flag is 1 only for AverageCalcMethod.Arithmetic
            // and is passed to the procedure. No averaging method is handed to the calculation
            // itself.
            return ExecuteCompanyProcedure("[KD].[kd_GUS_POS_DG1_Z03_Z06_CompanyTimeActuallyWorked]", date, GUSCalculatePeriod.YearBeginning, new AverageCalcMethod?(), false, new List<SqlParameter>()
            {
                new SqlParameter("arithmetic", method == AverageCalcMethod.Arithmetic ? 1 : 0)
            }, token) / 1000.0;
        }

        /// <inheritdoc cref="IReportCommon.GetEmployeesTimeActuallyWorked(DateTime, AverageCalcMethod, List{int}, System.Threading.CancellationToken?)"/>
        public List<ITabResult> GetEmployeesTimeActuallyWorked(DateTime date, AverageCalcMethod method, List<int> empIds, System.Threading.CancellationToken? token)
        {
            // Outside quarter-end months this returns null, not an empty list, so callers must
            // check for null before use.
            if (date.Month != 3 && date.Month != 6 && date.Month != 9 && date.Month != 12)
                return null;
            // Each employee's year-to-date sum of daily values is computed with the same
            // "arithmetic" flag rule as the company variant.
            var list = ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_DG1_Z03_Z06_EmployeesTimeActuallyWorked]", date, GUSCalculatePeriod.YearBeginning, empIds, new AverageCalcMethod?(), false, new List<SqlParameter>()
            {
                new SqlParameter("arithmetic", method == AverageCalcMethod.Arithmetic ? 1 : 0)
            }, token);
            // The division by 1000 changes the returned row objects in place.
            list.ForEach(t => t.Value = t.Value / 1000.0);
            return list;
        }

        /// <inheritdoc cref="IReportCommon.GetGrossWagesFromYearBeginningForCompany(DateTime, System.Threading.CancellationToken?)"/>
        public double GetGrossWagesFromYearBeginningForCompany(DateTime date, System.Threading.CancellationToken? token) =>
         ExecuteCompanyProcedure("[KD].[kd_GUS_POS_DG1_GrossWagesPerMonthForCompany]", date, GUSCalculatePeriod.Annual, new AverageCalcMethod?(), false, null, token) / 1000.0;

        /// <inheritdoc cref="IReportCommon.GetGrossWagesFromYearBeginningForEmployees(DateTime, List{int}, System.Threading.CancellationToken?)"/>
        public List<ITabResult> GetGrossWagesFromYearBeginningForEmployees(DateTime date, List<int> empIds, System.Threading.CancellationToken? token)
        {
            // Month-end values for each month from January to the date's month are summed per
            // employee and then divided by 1000. There is no quarter-end restriction here.
            var list = ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_DG1_GrossWagesPerMonthForEmployees]", date, GUSCalculatePeriod.Annual, empIds, new AverageCalcMethod?(), false, null, token);

            // Scaling is done in place on the merged rows before they are returned.
            list.ForEach(t => t.Value = t.Value / 1000.0);
            return list;
        }

        /// <inheritdoc cref="IReportCommon.GetGrossWagesForFeesFromYearBeginningForCompany(DateTime,System.Threading.CancellationToken?)"/>
        public double? GetGrossWagesForFeesFromYearBeginningForCompany(DateTime date, System.Threading.CancellationToken? token)
        {
            // Gives no value for months other than March, June, September and December.
            if (date.Month != 3 && date.Month != 6 && date.Month != 9 && date.Month != 12)
                return new double?();
            // Sums month-end values from January to date (Annual) and divides the total by 1000.
            return ExecuteCompanyProcedure("[KD].[kd_GUS_POS_DG1_Z03_Z06_GrossWagesForFeesPerMonthForCompany]", date, GUSCalculatePeriod.Annual, new AverageCalcMethod?(), false, null, token) / 1000.0;
        }

        /// <inheritdoc cref="IReportCommon.GetGrossWagesForFeesFromYearBeginningForEmployees(DateTime, List{int}, System.Threading.CancellationToken?)"/>
        public List<ITabResult> GetGrossWagesForFeesFromYearBeginningForEmployees(DateTime date, List<int> empIds, System.Threading.CancellationToken? token)
        {
            // Outside quarter-end months this returns null instead of a list.
            if (date.Month != 3 && date.Month != 6 && date.Month != 9 && date.Month != 12)
                return null;
            // Per-employee month-end values from January to date are summed by Id, with no extra
            // parameters passed.
            var list = ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_DG1_Z03_Z06_GrossWagesForFeesPerMonthForEmployees]", date, GUSCalculatePeriod.Annual, empIds, new AverageCalcMethod?(), false, null, token);
            // Each summed value is divided by 1000 in place on the returned rows.
            list.ForEach(t => t.Value = t.Value / 1000.0);
            return list;
        }

        /// <inheritdoc cref="IReportCommon.GetGrossWagesAdditionalFromYearBeginningForCompany(DateTime, System.Threading.CancellationToken?)"/>
        public double GetGrossWagesAdditionalFromYearBeginningForCompany(DateTime date, System.Threading.CancellationToken? token) =>
         ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z03_Z06_GrossWagesAdditionalPerMonthForCompany]", date, GUSCalculatePeriod.Annual, new AverageCalcMethod?(), false, null, token) / 1000.0;

        /// <inheritdoc cref="IReportCommon.GetGrossWagesAdditionalFromYearBeginningForEmployees(DateTime, List{int}, System.Threading.CancellationToken?)"/>
        public List<ITabResult> GetGrossWagesAdditionalFromYearBeginningForEmployees(DateTime date, List<int> empIds, System.Threading.CancellationToken? token)
        {
            // Unlike the fees variant, this runs for any month: month-end values from January to
            // date are summed per employee.
            var list = ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z03_Z06_GrossWagesAdditionalPerMonthForEmployees]", date, GUSCalculatePeriod.Annual, empIds, new AverageCalcMethod?(), false, null, token);
            // The summed values are divided by 1000 in place before the list is returned.
            list.ForEach(t => t.Value = t.Value / 1000.0);
            return list;
        }

        #endregion
    }
}
