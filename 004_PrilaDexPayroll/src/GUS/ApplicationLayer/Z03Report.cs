/*
 * Produces the Z03 report figures, once as company totals and once per employee, and delegates
 * every figure to the resolved IReportCommon service. GetData starts six tasks, each filling one
 * captured local with a company value rounded to one decimal, waits for all of them, and then
 * copies the locals into a Z03MainData. GetDataForEmployees runs the six per-employee queries the
 * same way, turns each result list into an id-to-value map, and builds one Z03EmployeeData per
 * input employee with values rounded to three decimals, sorted by name. The two paths share only
 * the services resolved in the constructor.
 */
using Microsoft.Practices.Unity;
using PrilaDex.Payroll.GUS.BusinessLayer;
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Enums = PrilaDex.Payroll.GUS.Interfaces.Enums;

namespace PrilaDex.Payroll.GUS.ApplicationLayer
{
    public class Z03Report : IZ03Report
    {
        IUnityContainer container;

        IStoredProcedureParallelManager procedureManager;
        IReportCommon repCommon;

        /// <summary>
        /// Both services are resolved once here and reused by every call, so
        /// IStoredProcedureParallelManager and IReportCommon must be registered in the container
        /// before construction.
        /// </summary>
        public Z03Report(IUnityContainer container)
        {
            this.container = container;

            procedureManager = container.Resolve<IStoredProcedureParallelManager>();
            repCommon = container.Resolve<IReportCommon>();
        }


        /// <summary>
        /// Maps a date to the last day of its calendar quarter, so any day in month 5 gives the
        /// 30th of month 6 of the same year; months 10 to 12 fall through to the 31st of month 12.
        /// </summary>
        DateTime GetLastDateOfQuater(DateTime date)
        {
            if (date.Month >= 1 && date.Month <= 3)
                return new DateTime(date.Year, 3, 31);
            if (date.Month >= 4 && date.Month <= 6)
                return new DateTime(date.Year, 6, 30);
            if (date.Month >= 7 && date.Month <= 9)
                return new DateTime(date.Year, 9, 30);
            return new DateTime(date.Year, 12, 31);
        }

        protected double GetPrzecietnaLiczbaZatrudnionychOgolem(DateTime date, Enums.AverageCalcMethod method, CancellationToken? token)
        {
            // Rounds to one decimal with AwayFromZero, so a service value of 2.25 becomes 2.3
            // instead of the banker's 2.2; every company total below uses the same rounding.
            return Math.Round(repCommon.GetCompanyYearAverageEmployment(date, method, token), 1, MidpointRounding.AwayFromZero);
        }

        protected List<ITabResult> GetPrzecietnaLiczbaZatrudnionychOgolemDlaPracownikow(DateTime date, Enums.AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            return repCommon.GetEmployeesYearAverageEmployment(date, method, empIds, token);
        }

        protected double GetPracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy(DateTime date, CancellationToken? token)
        {
            // The main-workplace count is taken at the quarter's last day, not at the given date,
            // so any date in months 7 to 9 queries the 30th of month 9.
            return Math.Round(repCommon.GetCompanyMainWorkplace(GetLastDateOfQuater(date), token), 1, MidpointRounding.AwayFromZero);
        }

        protected List<ITabResult> GetPracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracyDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token)
        {
            // Uses the same quarter-end day as the company figure, so per-employee and company
            // values refer to one day.
            return repCommon.GetEmployeesMainWorkplace(GetLastDateOfQuater(date), empIds, token);
        }

        protected double? GetCzasFaktyczniePrzepracowanyOgolem(DateTime date, Enums.AverageCalcMethod method, CancellationToken? token)
        {
            var tmp = repCommon.GetCompanyTimeActuallyWorked(date, method, token);
            // A null from the service becomes 0, so callers never receive null despite the
            // nullable return type.
            return tmp.HasValue ? Math.Round(tmp.Value, 1, MidpointRounding.AwayFromZero) : 0;
        }

        protected List<ITabResult> GetCzasFaktyczniePrzepracowanyOgolemDlaPracownikow(DateTime date, Enums.AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            return repCommon.GetEmployeesTimeActuallyWorked(date, method, empIds, token);
        }

        protected double GetWynagrodzenieBruttoOgolem(DateTime date, CancellationToken? token)
        {
            return Math.Round(repCommon.GetGrossWagesFromYearBeginningForCompany(date, token), 1, MidpointRounding.AwayFromZero);
        }

        protected List<ITabResult> GetWynagrodzenieBruttoOgolemDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token)
        {
            return repCommon.GetGrossWagesFromYearBeginningForEmployees(date, empIds, token);
        }

        protected double GetWynagrodzenieRoczneDodatkoweWBudzetowce(DateTime date, CancellationToken? token)
        {
            return Math.Round(repCommon.GetGrossWagesAdditionalFromYearBeginningForCompany(date, token), 1, MidpointRounding.AwayFromZero);
        }

        protected List<ITabResult> GetWynagrodzenieRoczneDodatkoweWBudzetowceDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token)
        {
            return repCommon.GetGrossWagesAdditionalFromYearBeginningForEmployees(date, empIds, token);
        }

        protected double? GetSkladkiNaUbezpieczeniaEmerytalneRentoweChorobowe(DateTime date, CancellationToken? token)
        {
            var tmp = repCommon.GetGrossWagesForFeesFromYearBeginningForCompany(date, token);
            // Same null-to-zero conversion as the worked-time total.
            return tmp.HasValue ? Math.Round(tmp.Value, 1, MidpointRounding.AwayFromZero) : 0;
        }

        protected List<ITabResult> GetSkladkiNaUbezpieczeniaEmerytalneRentoweChoroboweDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token)
        {
            return repCommon.GetGrossWagesForFeesFromYearBeginningForEmployees(date, empIds, token);
        }

        /// <summary>
        /// Computes all six company totals concurrently; method reaches only the average-employment
        /// and worked-time queries, and the other four depend on the date alone.
        /// </summary>
        public IZ03MainData GetData(DateTime date, Enums.AverageCalcMethod method, CancellationToken? token)
        {
            double PrzecietnaLiczbaZatrudnionychOgolem = 0;
            double PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy = 0;
            double? CzasFaktyczniePrzepracowanyOgolem = 0;
            double WynagrodzenieBruttoOgolem = 0;
            double WynagrodzenieRoczneDodatkoweWBudzetowce = 0;
            double? SkladkiNaUbezpieczeniaEmerytalneRentoweChorobowe = 0;

            Z03MainData res = new Z03MainData();

            // A null token is replaced by CancellationToken.None, so with no token the tasks
            // cannot be cancelled.
            var p1 = new Task(() => PrzecietnaLiczbaZatrudnionychOgolem = GetPrzecietnaLiczbaZatrudnionychOgolem(date, method, token), token ?? CancellationToken.None);
            var p2 = new Task(() => PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy = GetPracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy(date, token), token ?? CancellationToken.None);
            var p3 = new Task(() => CzasFaktyczniePrzepracowanyOgolem = GetCzasFaktyczniePrzepracowanyOgolem(date, method, token), token ?? CancellationToken.None);
            var p4 = new Task(() => WynagrodzenieBruttoOgolem = GetWynagrodzenieBruttoOgolem(date, token), token ?? CancellationToken.None);
            var p5 = new Task(() => WynagrodzenieRoczneDodatkoweWBudzetowce = GetWynagrodzenieRoczneDodatkoweWBudzetowce(date, token), token ?? CancellationToken.None);
            var p6 = new Task(() => SkladkiNaUbezpieczeniaEmerytalneRentoweChorobowe = GetSkladkiNaUbezpieczeniaEmerytalneRentoweChorobowe(date, token), token ?? CancellationToken.None);

            List<Task> procList = new List<Task>() { p1, p2, p3, p4, p5, p6 };

            procList.ForEach(p => p.Start());

            var tasks = procList.ToArray();
            // Blocks until all six tasks finish. A cancelled token makes WaitAll throw
            // OperationCanceledException, and a failure in any task surfaces as an
            // AggregateException, so res is filled only after every task succeeded.
            Task.WaitAll(tasks, token ?? CancellationToken.None);

            {
                // The locals are read only after WaitAll returns, which makes each task's write
                // visible here.
                res.PrzecietnaLiczbaZatrudnionychOgolem = PrzecietnaLiczbaZatrudnionychOgolem;
                res.PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy = PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy;
                res.CzasFaktyczniePrzepracowanyOgolem = CzasFaktyczniePrzepracowanyOgolem;
                res.WynagrodzenieBruttoOgolem = WynagrodzenieBruttoOgolem;
                res.WynagrodzenieRoczneDodatkoweWBudzetowce = WynagrodzenieRoczneDodatkoweWBudzetowce;
                res.SkladkiNaUbezpieczeniaEmerytalneRentoweChorobowe = SkladkiNaUbezpieczeniaEmerytalneRentoweChorobowe;
            }

            return res;
        }

        /// <summary>
        /// A missing key leaves ret at 0, so an employee absent from a result list gets 0 instead
        /// of an exception. Values are rounded to three decimals, so 7.12345 becomes 7.123.
        /// </summary>
        private double GetValueFromDictionary(Dictionary<int, double> dict, int key)
        {
            double ret;
            dict.TryGetValue(key, out ret);
            return Math.Round(ret, 3, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A null list yields an empty map, and duplicate Ids in the list make ToDictionary throw
        /// ArgumentException.
        /// </summary>
        private Dictionary<int, double> GetDictionary(List<ITabResult> tabResult)
        {
            if (tabResult == null)
                return new Dictionary<int, double>();
            var dict = tabResult.ToDictionary(x => x.Id, y => y.Value);
            if (dict == null)
                return new Dictionary<int, double>();
            return dict;
        }

        /// <summary>
        /// Per-employee counterpart of GetData: the id list taken from empData goes to all six
        /// queries, and the rows returned follow empData, not the query results.
        /// </summary>
        public List<IZ03EmployeeData> GetDataForEmployees(DateTime date, Enums.AverageCalcMethod method, List<IEmplData> empData, CancellationToken? token)
        {
            var res = new ConcurrentBag<IZ03EmployeeData>();
            List<int> empIds = empData.Select(e => e.id).ToList();

            Dictionary < int, double> PrzecietnaLiczbaZatrudnionychOgolem = null;
            Dictionary<int, double> PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy = null;
            Dictionary<int, double> CzasFaktyczniePrzepracowanyOgolem = null;
            Dictionary<int, double> WynagrodzenieBruttoOgolem = null;
            Dictionary<int, double> WynagrodzenieRoczneDodatkoweWBudzetowce = null;
            Dictionary<int, double> SkladkiNaUbezpieczeniaEmerytalneRentoweChorobowe = null;

            // These tasks get no token of their own. Cancellation reaches them only through the
            // token passed into each query, while WaitAll below stops waiting when the token is
            // cancelled.
            var p1 = new Task(() => PrzecietnaLiczbaZatrudnionychOgolem = GetDictionary(GetPrzecietnaLiczbaZatrudnionychOgolemDlaPracownikow(date, method, empIds, token)));
            var p2 = new Task(() => PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy = GetDictionary(GetPracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracyDlaPracownikow(date, empIds, token)));
            var p3 = new Task(() => CzasFaktyczniePrzepracowanyOgolem = GetDictionary(GetCzasFaktyczniePrzepracowanyOgolemDlaPracownikow(date, method, empIds, token)));
            var p4 = new Task(() => WynagrodzenieBruttoOgolem = GetDictionary(GetWynagrodzenieBruttoOgolemDlaPracownikow(date, empIds, token)));
            var p5 = new Task(() => WynagrodzenieRoczneDodatkoweWBudzetowce = GetDictionary(GetWynagrodzenieRoczneDodatkoweWBudzetowceDlaPracownikow(date, empIds, token)));
            var p6 = new Task(() => SkladkiNaUbezpieczeniaEmerytalneRentoweChorobowe = GetDictionary(GetSkladkiNaUbezpieczeniaEmerytalneRentoweChoroboweDlaPracownikow(date, empIds, token)));

            List<Task> procList = new List<Task>() { p1, p2, p3, p4, p5, p6 };
            procList.ForEach(p => p.Start());

            var tasks = procList.ToArray();
            Task.WaitAll(tasks, token ?? CancellationToken.None);

            // An id repeated in empData yields repeated rows. An empty empData yields an empty
            // list, but the six queries still run with an empty id list.
            foreach (var e in empData)
            {
                Z03EmployeeData el = new Z03EmployeeData();
                el.EmployeeId = e.id;
                // The name is built as "Surname Name1" and is also the sort key at the end, so
                // employees are ordered by surname first.
                el.EmployeeName = string.Format("{0} {1}", e.Surname, e.Name1);
                ((Z03MainData)el).PrzecietnaLiczbaZatrudnionychOgolem = GetValueFromDictionary(PrzecietnaLiczbaZatrudnionychOgolem, e.id);
                ((Z03MainData)el).PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy = GetValueFromDictionary(PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy, e.id);

                var cz = GetValueFromDictionary(CzasFaktyczniePrzepracowanyOgolem, e.id);
                ((Z03MainData)el).CzasFaktyczniePrzepracowanyOgolem = cz;
                ((Z03MainData)el).WynagrodzenieBruttoOgolem = GetValueFromDictionary(WynagrodzenieBruttoOgolem, e.id);
                ((Z03MainData)el).WynagrodzenieRoczneDodatkoweWBudzetowce = GetValueFromDictionary(WynagrodzenieRoczneDodatkoweWBudzetowce, e.id);
                ((Z03MainData)el).SkladkiNaUbezpieczeniaEmerytalneRentoweChorobowe = GetValueFromDictionary(SkladkiNaUbezpieczeniaEmerytalneRentoweChorobowe, e.id);
                // res is a ConcurrentBag, which does not keep insertion order; the final OrderBy
                // gives the returned list its order.
                res.Add(el);
            }
            return res.OrderBy(x => x.EmployeeName).ToList();
        }
    }
}
