/*
 * Builds the DG1 report figures, either one set for the whole company or one row per listed
 * employee. GetData and GetDataForEmployees each start seven independent queries as tasks, wait
 * for all of them, then copy the results into a data object. The company path rounds each figure
 * to whole numbers or one decimal. The employee path turns each query's rows into an Id-keyed
 * dictionary rounded to three decimals, then looks each employee up in it. Both helper services
 * are resolved once in the constructor and shared by every query, including concurrently running
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Collections.Concurrent;
using Microsoft.Practices.Unity;
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.GUS.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.GUS.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Business;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SqlClient;

namespace PrilaDex.Payroll.GUS.ApplicationLayer
{
    public class DG1Report : IDG1Report
    {
        public IUnityContainer container;
        IStoredProcedureParallelManager procedureManager;
        IReportCommon repCommon;

        /// <summary>
        /// Both services are resolved here rather than per call, so a missing registration fails at
        /// construction; the seven parallel queries later share these two instances.
        /// </summary>
        public DG1Report(IUnityContainer container)
        {
            this.container = container;
            procedureManager = container.Resolve<IStoredProcedureParallelManager>();
            repCommon = container.Resolve<IReportCommon>();
        }
        
        /// <summary>
        /// Each action writes only its own captured local, so the tasks never share a variable; the
        /// locals are read only after WaitAll returns, which makes the writes visible to this
        /// thread. If the token is cancelled, WaitAll throws before the data object is filled. If
        /// any query throws, WaitAll throws an AggregateException once all have finished.
        /// </summary>
        public IDG1Data GetData(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            var data = new DG1Data();

            double pracujacyWOsobachWMiesSpraw = 0;
            Action GetCompanyMainWorkplaceAction = new Action(() =>
            {
                pracujacyWOsobachWMiesSpraw = GetCompanyMainWorkplace(date, token);
            });

            double przecietnaLiczbaZatrWMiesSpraw = 0;
            Action GetCompanyMonthAverageEmploymentAction = new Action(() =>
            {
                przecietnaLiczbaZatrWMiesSpraw = GetCompanyMonthAverageEmployment(date, method, token);
            });

            double przecietnaLiczbaZatrOdPoczRoku = 0;
            Action GetCompanyYearAverageEmploymentAction = new Action(() =>
            {
                przecietnaLiczbaZatrOdPoczRoku = GetCompanyYearAverageEmployment(date, method, token);
            });

            // Starts as null, but the task replaces it with a non-null value, because
            // GetCompanyTimeActuallyWorked maps a null result to 0.
            double? czasPrzepracowanyWTysGodzOdPoczRoku = null;
            Action GetCompanyTimeActuallyWorkedAction = new Action(() =>
            {
                czasPrzepracowanyWTysGodzOdPoczRoku = GetCompanyTimeActuallyWorked(date, method, token);
            });

            double wynagrodzenieBruttoWTysZlWMiesSpraw = 0;
            Action GetGrossWagesPerMonthForCompanyAction = new Action(() =>
            {
                wynagrodzenieBruttoWTysZlWMiesSpraw = GetGrossWagesPerMonthForCompany(date, token);
            });

            double wynagrodzenieBruttoWTysZlOdPoczRoku = 0;
            Action GetGrossWagesFromYearBeginningForCompanyAction = new Action(() =>
            {
                wynagrodzenieBruttoWTysZlOdPoczRoku = GetGrossWagesFromYearBeginningForCompany(date, token);
            });

            // Starts as null, but the company helper below returns 0 instead of null, so after a
            // completed run this is never null.
            double? skladkiNaUbezpEmerRentChorOdPoczRoku = null;
            Action GetGrossWagesForFeesFromYearBeginningForCompanyAction = new Action(() =>
            {
                skladkiNaUbezpEmerRentChorOdPoczRoku = GetGrossWagesForFeesFromYearBeginningForCompany(date, token);
            });

            var tasks = new Task[]
            {
                new Task(GetCompanyMainWorkplaceAction),
                new Task(GetCompanyMonthAverageEmploymentAction),
                new Task(GetCompanyYearAverageEmploymentAction),
                new Task(GetCompanyTimeActuallyWorkedAction),
                new Task(GetGrossWagesPerMonthForCompanyAction),
                new Task(GetGrossWagesFromYearBeginningForCompanyAction),
                new Task(GetGrossWagesForFeesFromYearBeginningForCompanyAction)
            };

            // The tasks are created cold, so nothing runs until Start; they then run on the
            // default scheduler.
            foreach (var task in tasks)
            {
                task.Start();                
            }

            var tasksToWait = tasks.ToArray();
            // A null token becomes CancellationToken.None, so the wait then cannot be cancelled
            // and lasts until every query ends.
            Task.WaitAll(tasksToWait, token ?? CancellationToken.None);

            data.PracujacyWOsobachWMiesSpraw = pracujacyWOsobachWMiesSpraw;
            data.PrzecietnaLiczbaZatrWMiesSpraw = przecietnaLiczbaZatrWMiesSpraw;
            data.PrzecietnaLiczbaZatrOdPoczRoku = przecietnaLiczbaZatrOdPoczRoku;
            data.CzasPrzepracowanyWTysGodzOdPoczRoku = czasPrzepracowanyWTysGodzOdPoczRoku;
            data.WynagrodzenieBruttoWTysZlWMiesSpraw = wynagrodzenieBruttoWTysZlWMiesSpraw;
            data.WynagrodzenieBruttoWTysZlOdPoczRoku = wynagrodzenieBruttoWTysZlOdPoczRoku;
            data.SkladkiNaUbezpEmerRentChorOdPoczRoku = skladkiNaUbezpEmerRentChorOdPoczRoku;

            return data;
        }
        
        /// <summary>
        /// A missing key leaves value at its default of 0, so an employee absent from a result set
        /// reports 0 rather than failing. The value is then rounded to three decimals, e.g. 1.23456
        /// gives 1.235.
        /// </summary>
        private double GetValueFromDictionary(Dictionary<int, double> dict, int key)
        {
            double value;
            dict.TryGetValue(key, out value);
            return Math.Round(value, 3, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A null list yields an empty dictionary. Two rows with the same Id make ToDictionary
        /// throw an ArgumentException, which surfaces through Task.WaitAll in GetDataForEmployees.
        /// </summary>
        private Dictionary<int, double> GetDictionaryRoundedValue(List<ITabResult> tabResult)
        {
            var dict = tabResult?.ToDictionary(x => x.Id, y => (Math.Round(y.Value, 3, MidpointRounding.AwayFromZero))) ?? new Dictionary<int, double>();
            return dict ?? new Dictionary<int, double>();
        }

        /// <summary>
        /// Same null and duplicate-Id rules as GetDictionaryRoundedValue, but each value is divided
        /// by 1000 first, e.g. 12345.6 becomes 12.3456 and then 12.346.
        /// </summary>
        private Dictionary<int, double> GetDictionaryValueInThousands(List<ITabResult> tabResult)
        {
            var dict = tabResult?.ToDictionary(x => x.Id, y => (Math.Round(y.Value / 1000, 3, MidpointRounding.AwayFromZero))) ?? new Dictionary<int, double>();
            return dict ?? new Dictionary<int, double>();
        }
               
        /// <summary>
        /// Employee ids are collected once and passed to all seven queries, each of which returns
        /// values keyed by employee id. An employee with no row in a query gets 0 for that figure.
        /// </summary>
        public IEnumerable<IDG1DataEmployee> GetDataForEmployees(DateTime date, AverageCalcMethod method, List<IEmplData> empData, CancellationToken? token)
        {
            // The bag is filled by one thread in the loop below. The final OrderBy decides the
            // output order, so the bag's own ordering does not matter.
            var retval = new ConcurrentBag<IDG1DataEmployee>();

            var empIds = empData.Select(e => e.id).ToList();

            Dictionary<int, double> employeesMainWorkplace = null;
            Action GetEmployeesMainWorkplaceAction = new Action(() =>
            {
                employeesMainWorkplace = GetEmployeesMainWorkplace(date, empIds, token);
            });

            Dictionary<int, double> employeesMonthAverageEmployment = null;
            Action GetEmployeesMonthAverageEmploymentAction = new Action(() =>
            {
                employeesMonthAverageEmployment = GetEmployeesMonthAverageEmployment(date, method, empIds, token);
            });

            Dictionary<int, double> employeesBeginYearAverageEmployment = null;
            Action GetCompanyYearAverageEmploymentAction = new Action(() =>
            {
                employeesBeginYearAverageEmployment = GetEmployeesYearAverageEmployment(date, method, empIds, token);
            });

            Dictionary<int, double> employeesCompanyTimeActuallyWorked = null;
            Action GetCompanyTimeActuallyWorkedAction = new Action(() =>
            {
                employeesCompanyTimeActuallyWorked = GetEmployeesTimeActuallyWorked(date, method, empIds, token);
            });
            
            Dictionary<int, double> grossWagesPerMonthForEmployees = null;
            Action GetGrossWagesPerMonthForEmployeesAction = new Action(() =>
            {
                grossWagesPerMonthForEmployees = GetGrossWagesPerMonthForEmployees(date, empIds, token);
            });

            Dictionary<int, double> grossWagesFromYearBeginningForEmployees = null;
            Action GetGrossWagesFromYearBeginningForCompanyAction = new Action(() =>
            {
                grossWagesFromYearBeginningForEmployees = GetGrossWagesFromYearBeginningForEmployees(date, empIds, token);
            });

            Dictionary<int, double> grossWagesForFeesFromYearBeginningForEmployees = null;
            Action GetGrossWagesForFeesFromYearBeginningForCompanyAction = new Action(() =>
            {
                grossWagesForFeesFromYearBeginningForEmployees = GetGrossWagesForFeesFromYearBeginningForEmployees(date, empIds, token);
            });

            var tasks = new Task[]
            {
                new Task(GetEmployeesMainWorkplaceAction),
                new Task(GetEmployeesMonthAverageEmploymentAction),
                new Task(GetCompanyYearAverageEmploymentAction),
                new Task(GetCompanyTimeActuallyWorkedAction),
                new Task(GetGrossWagesPerMonthForEmployeesAction),
                new Task(GetGrossWagesFromYearBeginningForCompanyAction),
                new Task(GetGrossWagesForFeesFromYearBeginningForCompanyAction)
            };

            foreach (var task in tasks)
            {
                task.Start();
            }
          
            // As in GetData, all seven dictionaries are assigned before this returns, so none of
            // them is null in the loop below unless a query failed, and then WaitAll has already
            // thrown.
            Task.WaitAll(tasks, token ?? CancellationToken.None);

            foreach (var e in empData)
            {
                IDG1DataEmployee d = new DG1DataEmployee();

                d.EmployeeId = e.id;
                // The name is formatted as surname, then Name1; the final sort uses this string,
                // so employees come out ordered by surname first.
                d.EmployeeName = String.Format("{0} {1}", e.Surname, e.Name1);
                d.PracujacyWOsobachWMiesSpraw = GetValueFromDictionary(employeesMainWorkplace, e.id);
                d.PrzecietnaLiczbaZatrWMiesSpraw = GetValueFromDictionary(employeesMonthAverageEmployment, e.id);
                d.PrzecietnaLiczbaZatrOdPoczRoku = GetValueFromDictionary(employeesBeginYearAverageEmployment, e.id);
                d.CzasPrzepracowanyWTysGodzOdPoczRoku = GetValueFromDictionary(employeesCompanyTimeActuallyWorked, e.id);
                d.WynagrodzenieBruttoWTysZlWMiesSpraw = GetValueFromDictionary(grossWagesPerMonthForEmployees, e.id);
                d.WynagrodzenieBruttoWTysZlOdPoczRoku = GetValueFromDictionary(grossWagesFromYearBeginningForEmployees, e.id);
                d.SkladkiNaUbezpEmerRentChorOdPoczRoku = GetValueFromDictionary(grossWagesForFeesFromYearBeginningForEmployees, e.id);

                retval.Add(d);
            }

            return retval.OrderBy(x => x.EmployeeName).ToList();
        }

        #region Company

        /// <summary>
        /// The company figure is rounded to a whole number, away from zero, so 12.5 becomes 13. The
        /// employee version keeps three decimals instead.
        /// </summary>
        private double GetCompanyMonthAverageEmployment(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            var sqlParameters = new List<SqlParameter>();

            // warunki filtrowania SumaDniPracy (ET - przecietne zatrudnienie w MIESIACU)

            // dla arytmetycznej roznica 1 dniu
            int endWorkDay = (method == AverageCalcMethod.method_Arith ? 1 : 0);
            sqlParameters.Add(new SqlParameter("arithmetic", endWorkDay));

            // sumaryczna liczba dni pracowników uwzględnionych w portfelu firmy za dany okres rozliczeniowy (stGrDzN/TD T)
            var result = repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_DG1_Z03_Z06_SumDayEmployment]", date, GUSCalculatePeriod.typeMonth, 
                method, false, sqlParameters, token);


            return Math.Round(result, MidpointRounding.AwayFromZero);

        }

        /// <summary>
        /// Rounded to a whole number, away from zero, matching the monthly company average.
        /// </summary>
        private double GetCompanyYearAverageEmployment(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(repCommon.GetCompanyYearAverageEmployment(date, method, token), MidpointRounding.AwayFromZero);
        }

        private double GetCompanyMainWorkplace(DateTime date, CancellationToken? token)
        {
            // The date is moved to the last day of its month, e.g. any day in February of a leap
            // year becomes the 29th, so the figure is taken at month end.
            date = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
            return Math.Round(repCommon.GetCompanyMainWorkplace(date, token), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A null result means no data and is reported as 0; otherwise it is rounded to one
        /// decimal, e.g. 3.45 becomes 3.5.
        /// </summary>
        private double GetCompanyTimeActuallyWorked(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            double? time = repCommon.GetCompanyTimeActuallyWorked(date, method, token);
            if (time == null) return 0;
            else return (double)Math.Round((double)time, 1, MidpointRounding.AwayFromZero);
        }

        private double GetGrossWagesPerMonthForCompany(DateTime date, CancellationToken? token)
        {
            // Month-end date as in GetCompanyMainWorkplace; the procedure receives only this date,
            // with no method or employee filter.
            date = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
            var parameters = new SqlParameter[]
            {
                new SqlParameter("date", date)
            };
            var result = procedureManager.RunProcedureWithSingleResult<double?>("[KD].[kd_GUS_POS_DG1_GrossWagesPerMonthForCompany]", parameters, token);
            // The sum is converted to thousands and rounded to one decimal, e.g. 123456 becomes
            // 123.5; a null sum gives 0.
            if (result == null) return 0;
            else return Math.Round((double)result / 1000, 1, MidpointRounding.AwayFromZero);
        }

        private double GetGrossWagesFromYearBeginningForCompany(DateTime date, CancellationToken? token)
        {
            // Only rounded to one decimal here; any scaling of the value happens inside the shared
            // service.
            return Math.Round(repCommon.GetGrossWagesFromYearBeginningForCompany(date, token), 1, MidpointRounding.AwayFromZero);
        }

        private double? GetGrossWagesForFeesFromYearBeginningForCompany(DateTime date, CancellationToken? token)
        {
            var retval = repCommon.GetGrossWagesForFeesFromYearBeginningForCompany(date, token);
            // A missing value becomes 0, so despite the nullable return type this method never
            // returns null.
            return retval.HasValue ? Math.Round((double)retval, 1, MidpointRounding.AwayFromZero) : 0;
        }

        #endregion Company

        #region EmployeeMethods

        /// <summary>
        /// Uses the same arithmetic flag and monthly period as the company version, but a
        /// per-employee procedure that takes the id list. Results keep three decimals per employee
        /// instead of being rounded to whole numbers.
        /// </summary>
        private Dictionary<int, double> GetEmployeesMonthAverageEmployment(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            var sqlParameters = new List<SqlParameter>();

            // warunki filtrowania SumaDniPracy (ET - przecietne zatrudnienie w MIESIACU)

            // dla arytmetycznej roznica 1 dniu
            int endWorkDay = (method == AverageCalcMethod.method_Arith ? 1 : 0);
            sqlParameters.Add(new SqlParameter("arithmetic", endWorkDay));

            // sumaryczna liczba dni pracowników uwzględnionych w portfelu firmy za dany okres rozliczeniowy (stGrDzN/TD T)
            var result = repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_DG1_Z03_Z06_DayEmployment]", date, GUSCalculatePeriod.typeMonth,
                 empIds, method, false, sqlParameters, token);

            return GetDictionaryRoundedValue(result);
        }

        private Dictionary<int, double> GetEmployeesYearAverageEmployment(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            return GetDictionaryRoundedValue(repCommon.GetEmployeesYearAverageEmployment(date, method, empIds, token));
        }

        private Dictionary<int, double> GetEmployeesMainWorkplace(DateTime date, List<int> empIds, CancellationToken? token)
        {
            // Same month-end adjustment as the company main-workplace figure, so the company and
            // employee views use the same date.
            date = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
            return GetDictionaryRoundedValue(repCommon.GetEmployeesMainWorkplace(date, empIds, token));
        }

        private Dictionary<int, double> GetEmployeesTimeActuallyWorked(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            return GetDictionaryRoundedValue(repCommon.GetEmployeesTimeActuallyWorked(date, method, empIds, token));
        }

        /// <summary>
        /// Month-end date, as in the company version. The ids go as a table-valued parameter built
        /// by the shared service, next to the date.
        /// </summary>
        private Dictionary<int, double> GetGrossWagesPerMonthForEmployees(DateTime date, List<int> empIds, CancellationToken? token)
        {
            date = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
            var parameters = new SqlParameter[]
            {
                repCommon.GetTableParameter(empIds), 
                new SqlParameter("date", date)
            };
            var result = procedureManager.RunProcedure<TabResult>("[KD].[kd_GUS_POS_DG1_GrossWagesPerMonthForEmployees]", parameters, token);
            // The rows are cast to ITabResult so the shared conversion can be reused. Values
            // become thousands with three decimals, unlike the one decimal used for the company
            // figure.
            return GetDictionaryValueInThousands(result.Select(e => (ITabResult)e).ToList());
        }

        private Dictionary<int, double> GetGrossWagesFromYearBeginningForEmployees(DateTime date, List<int> empIds, CancellationToken? token)
        {
            return GetDictionaryRoundedValue(repCommon.GetGrossWagesFromYearBeginningForEmployees(date, empIds, token));
        }

        /// <summary>
        /// Unlike the company version there is no null-to-0 step here; employees without a row get
        /// 0 later through GetValueFromDictionary.
        /// </summary>
        private Dictionary<int, double> GetGrossWagesForFeesFromYearBeginningForEmployees(DateTime date, List<int> empIds, CancellationToken? token)
        {
            return GetDictionaryRoundedValue(repCommon.GetGrossWagesForFeesFromYearBeginningForEmployees(date, empIds, token));
        }

        #endregion EmployeeMethods
    }
}
