/*
 * Drives the GUS statements end to end through a container filled with host stubs. The
 * stored-procedure stub answers each procedure by name with rows computed from the call's "date"
 * parameter, and the report parameter service builds a queue of reports. The viewer stub writes
 * each report as a JSON file, and the test reads that file's layout and data back. Other tests
 * check the period list the parameter dialog's view model offers for each statement and the period
 * it selects. Each test calls Start for its own container, so answers and employees set in one
 * test do not reach another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using DevExpress.Mvvm.POCO;
using Newtonsoft.Json.Linq;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ViewLayer;
using PrilaDex.Payroll.GUS.ApplicationLayer;
using PrilaDex.Payroll.GUS.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.GUS.BusinessLayer;
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.GUS.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Reports.Interfaces;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.GUS
{
    public class GusReportTests
    {
        /// <summary>
        /// Registers the host stubs, puts fixed company data on the stub behind
        /// ICompanyDataService, then initialises the payroll module; the cast to the stub type
        /// throws if that interface resolves to anything else.
        /// </summary>
        private static IUnityContainer Start()
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            ((CompanyDataService)container.Resolve<ICompanyDataService>()).CompanyData = new CompanyData { ShortName = "Firma", Nip = "6762000000", Regon = "123456785" };
            new PayrollModule(container).Initialize();
            return container;
        }

        private static DateTime Date(SqlParameter[] parameters)
        {
            // Reads the reporting date a report passes to a stored procedure. First throws when no
            // parameter is named "date", and the cast throws when its value is not a DateTime, so
            // an answer that calls this for a procedure without such a parameter fails the test.
            return (DateTime)parameters.First(p => p.ParameterName == "date").Value;
        }

        /// <summary>
        /// Hands the statement's reports to the viewer, as the dialog does, and gives the files written.
        /// </summary>
        private static List<string> Show(IUnityContainer container, Queue<IParmetrsReport> reports)
        {
            var viewer = (ReportViewer)container.Resolve<IReportViewer>();
            // A fresh directory under the temp path on each call keeps files from separate tests
            // or runs apart, so the file names checked later belong to this call only.
            viewer.OutputDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            foreach (var item in reports)
            {
                // The queue is enumerated in its own order without being emptied, so the file list
                // follows the order in which the service queued the reports; the details tests
                // rely on that order.
                item.Mode = 1;
                viewer.ShowForms(item);
            }

            return viewer.Files;
        }

        [Fact]
        public void ChoosingTheStatementRegeneratesThePeriods()
        {
            var container = Start();
            // The dialog is opened on 15 May 2024, so the periods listed follow from that date and
            // not from today's.
            var model = ViewModelSource.Create(() => new GUSReportParamViewModel(container, new DateTime(2024, 5, 15)));
            var changed = new List<string>();
            ((INotifyPropertyChanged)model).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Switching to quarters rebuilds the list newest first and moves the selection to the
            // second entry, the previous quarter; both properties raise PropertyChanged through
            // the POCO proxy that ViewModelSource creates.
            model.SelectedGUSStatement = GUSStatement.Quarter;

            Assert.Equal(new[] { "2024 kwartał 2", "2024 kwartał 1", "2023 kwartał 3", "2023 kwartał 2", "2023 kwartał 1" }, model.Periods.Select(p => p.ToString()));
            Assert.Equal("2024 kwartał 1", model.SelectedPeriod.ToString());
            Assert.Contains("SelectedGUSStatement", changed);
            Assert.Contains("SelectedPeriod", changed);

            // With whole years the list holds only 2024 and 2023, and the selection again falls on
            // the second entry.
            model.SelectedGUSStatement = GUSStatement.Year;

            Assert.Equal(new[] { "2024", "2023" }, model.Periods.Select(p => p.ToString()));
            Assert.Equal("2023", model.SelectedPeriod.ToString());
        }

        [Fact]
        public void InJanuaryTheMonthListGoesBackThroughThePreviousYear()
        {
            // From 15 January 2020 the month list runs back 13 entries, from 2020-01 down to
            // 2019-01, and the selection is the second entry, December of the previous year.
            var model = ViewModelSource.Create(() => new GUSReportParamViewModel(Start(), new DateTime(2020, 1, 15)));

            Assert.Equal(13, model.Periods.Count);
            Assert.Equal("2020-01", model.Periods[0].ToString());
            Assert.Equal("2019-01", model.Periods[12].ToString());
            Assert.Equal("2019-12", model.SelectedPeriod.ToString());
        }

        /// <summary>
        /// Each day of the year holds 10 on the 1st, 12 on the 15th and 14 on the other days; the
        /// dialog's default method takes half the 1st, the 15th and half the last day, halved: 12.
        /// </summary>
        [Fact]
        public void Z03StatementIsWrittenAsReportFileWithTheYearToDateFigures()
        {
            var container = Start();
            var procedures = (StoredProcedureParallelManager)container.Resolve<IStoredProcedureParallelManager>();
            // Answers are keyed by the procedure's full name and built from the date each call
            // passes. Traced for 30 September: (10 / 2 + 12 + 14 / 2) / 2 = (5 + 12 + 7) / 2 = 12.
            procedures.Answers["[KD].[kd_GUS_POS_DG1_Z03_Z06_SumDayEmployment]"] = p => new object[] { Date(p).Day == 1 ? 10.0 : Date(p).Day == 15 ? 12.0 : 14.0 };
            procedures.Answers["[KD].[kd_GUS_POS_DG1_Z03_Z06_CompanyMainWorkplace]"] = p => new object[] { 9 };
            procedures.Answers["[KD].[kd_GUS_POS_DG1_Z03_Z06_CompanyTimeActuallyWorked]"] = p => new object[] { 8.0 };
            procedures.Answers["[KD].[kd_GUS_POS_DG1_GrossWagesPerMonthForCompany]"] = p => new object[] { Date(p).Month * 1000.0 };
            // Year 2023 and quarter 3 match the closing date passed below, 30 September 2023.
            var content = new Z03ReportContent("1.0", container.Resolve<ICompanyDataService>()) { Year = 2023, Quarter = 3, ClosedTerm = true };

            // With false here the service queues one report; the DG1 and Z-06 calls below pass
            // true and get a details file ahead of the main one.
            var reports = container.Resolve<IReportParametersService>().GetZ03ReportParameters(container.Resolve<IZ03Report>(), AverageCalcMethod.Conventional,
                new DateTime(2023, 9, 30), false, new List<int> { 1 }, content, "layouts", CancellationToken.None);
            var file = Assert.Single(Show(container, reports));

            Assert.Equal("Z03.json", Path.GetFileName(file));
            var report = JObject.Parse(File.ReadAllText(file));
            Assert.Equal("Z03.repx", (string)report["Layout"]);
            // Each written file holds the layout name and a Data array whose first item carries
            // the figures under Data; details files carry theirs under EmployeesData.
            var data = report["Data"][0]["Data"];
            Assert.Equal(12.0, (double)data["PrzecietnaLiczbaZatrudnionychOgolem"]);
            Assert.Equal(9.0, (double)data["PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy"]);
            // 273 days of 8 hours from 1 January, in thousands: 2.184
            Assert.Equal(2.2, (double)data["CzasFaktyczniePrzepracowanyOgolem"]);
            // month-end wages of January to September: 1000 + ... + 9000, in thousands
            Assert.Equal(45.0, (double)data["WynagrodzenieBruttoOgolem"]);
        }

        [Fact]
        public void EmployeesDetailsComeBeforeTheTotalsAndListEveryEmployee()
        {
            var container = Start();
            // Employees are added with Nowak (id 1) first, yet the rows come back with Kowal
            // first, an order that neither the ids nor the insertion order gives.
            var employees = (EmployeeMgr)container.Resolve<IEmployeeMgr>();
            employees.Employees.Add(new EmplData { id = 1, Surname = "Nowak", Name1 = "Anna" });
            employees.Employees.Add(new EmplData { id = 2, Surname = "Kowal", Name1 = "Jan" });
            var procedures = (StoredProcedureParallelManager)container.Resolve<IStoredProcedureParallelManager>();
            // Only employee 2 has wages, but employee 1 still gets a row; that is what "every
            // employee" in the test name checks.
            procedures.Answers["[KD].[kd_GUS_POS_DG1_GrossWagesPerMonthForEmployees]"] = p => new object[] { new TabResult { Id = 2, Value = 3000 } };
            var content = new DG1ReportContent("1.0", container.Resolve<ICompanyDataService>()) { Year = 2024, Month = "luty", ClosedTerm = false };

            var reports = container.Resolve<IReportParametersService>().GetDG1ReportParameters(container.Resolve<IDG1Report>(), AverageCalcMethod.Arithmetic,
                new DateTime(2024, 2, 29), true, new List<int> { 1, 2 }, content, "layouts", CancellationToken.None);
            var files = Show(container, reports);

            Assert.Equal(new[] { "DG1Details.json", "DG1.json" }, files.Select(Path.GetFileName));
            var rows = JObject.Parse(File.ReadAllText(files[0]))["Data"][0]["EmployeesData"];
            Assert.Equal(new[] { "Kowal Jan", "Nowak Anna" }, rows.Select(r => (string)r["EmployeeName"]));
        }
    

        [Fact]
        public void Z06StatementWritesTheYearsWagesAndHiresForTheCompanyAndEachEmployee()
        {
            var container = Start();
            ((EmployeeMgr)container.Resolve<IEmployeeMgr>()).Employees.Add(new EmplData { id = 1, Surname = "Nowak", Name1 = "Anna" });
            var procedures = (StoredProcedureParallelManager)container.Resolve<IStoredProcedureParallelManager>();
            // The company and employee procedures get the same figures, so the per-employee row
            // and the company totals must agree.
            procedures.Answers["[KD].[kd_GUS_POS_Z06_D2_CompanySalary]"] = p => new object[] { 5000.0 };
            procedures.Answers["[KD].[kd_GUS_POS_Z06_D2_EmployeeSalary]"] = p => new object[] { new TabResult { Id = 1, Value = 5000 } };
            procedures.Answers["[KD].[kd_GUS_POS_Z06_D5_CompanyReturnsFromParentalLeave]"] = p => new object[] { 1.0 };
            procedures.Answers["[KD].[kd_GUS_POS_Z06_D5_EmployeesReturnsFromParentalLeave]"] = p => new object[] { new TabResult { Id = 1, Value = 1 } };
            // The helper gives the single employee's row followed by the company's figures, and
            // every assertion runs on each of them.
            foreach (var figures in Z06EmployeeAndTotal(container))
            {
                // twelve month-end salaries of 5000, in thousands
                Assert.Equal(60.0, (double)figures["WynagrodzenieOsobowe"]);
                // the hires of the year add up the returns from parental leave
                Assert.Equal(1.0, (double)figures["PelnozatrudnieniPrzyjeciWCiaguRoku"]);
            }
        }

        /// <summary>
        /// 100 hours of paid time not worked on 1 March, and a disabled woman employed from July.
        /// </summary>
        [Fact]
        public void Z06EmployeeFiguresAreTheCompanyFiguresOfTheSameRows()
        {
            var container = Start();
            ((EmployeeMgr)container.Resolve<IEmployeeMgr>()).Employees.Add(new EmplData { id = 1, Surname = "Nowak", Name1 = "Anna" });
            var procedures = (StoredProcedureParallelManager)container.Resolve<IStoredProcedureParallelManager>();
            // Both helpers feed the company and the employee procedures alike: 100 hours only for
            // the call dated 1 March, and one disabled woman for every call dated July or later.
            Func<SqlParameter[], double> hours = p => Date(p) == new DateTime(2023, 3, 1) ? 100 : 0;
            Func<SqlParameter[], double> women = p => Date(p).Month >= 7 ? 1 : 0;
            procedures.Answers["[KD].[kd_GUS_POS_Z06_D3_CompanyPayedTimeNotWorked]"] = p => new object[] { hours(p) };
            procedures.Answers["[KD].[kd_GUS_POS_Z06_D3_EmployeesPayedTimeNotWorked]"] = p => new object[] { new TabResult { Id = 1, Value = hours(p) } };
            procedures.Answers["[KD].[kd_GUS_POS_Z06_D4_CompanyDisabledEmployeeWomen]"] = p => new object[] { women(p) };
            procedures.Answers["[KD].[kd_GUS_POS_Z06_D4_EmployeeDisabledEmployeeWomen]"] = p => new object[] { new TabResult { Id = 1, Value = women(p) } };

            foreach (var figures in Z06EmployeeAndTotal(container))
            {
                // the hours summed from 1 January, in thousands
                Assert.Equal(0.1, (double)figures["CzasNieprzepracowanyOplacanyTylkoPrzezZakladPracy"]);
                // the state on 31 December
                Assert.Equal(1.0, (double)figures["PracownicyNiepelnosprawniKobiety"]);
            }
        }

        /// <summary>
        /// Employee 1 is below the minimum in 2023 only (1000 paid for 8 hours a day against 4000);
        /// the details of 2022 are asked first.
        /// </summary>
        [Fact]
        public void Z06EmployeeBelowMinimumWageIsCountedForTheYearAsked()
        {
            var container = Start();
            var employee = new EmplData { id = 1, Surname = "Nowak", Name1 = "Anna" };
            var procedures = (StoredProcedureParallelManager)container.Resolve<IStoredProcedureParallelManager>();
            // czyminimalne is 1 only when the date passed falls in 2023; the other fields carry
            // the 1000 paid against a minimum of 4000.
            procedures.Answers["[KD].[kd_GUS_POS_Z06_D1_MinimumWages]"] = p => new object[] { new Z06MinimumWages.MinimalForEmployeeResult { Id = 1, czyminimalne = Date(p).Year == 2023 ? 1 : 0, Value = 1000, Wymiar = 1, Dobowa = 8, Minimalne = 4000 } };
            procedures.Answers["[kd].[kd_GUS_POS_Z06_D1_MinimumWagesTimeAndDayWork]"] = p => new object[] { new Z06MinimumWages.DayWorkData { empId = 1, czas = 480, dni = 1 } };
            var report = container.Resolve<IZ06Report>();

            // Asking for 2022 first checks that the 2023 result is worked out for its own date and
            // is not carried over from the earlier call on the same report instance.
            var first = report.GetDataForEmployees(new DateTime(2022, 12, 31), AverageCalcMethod.Arithmetic, new List<IEmplData> { employee }, CancellationToken.None).Cast<Z06EmployeeData>().Single();
            var second = report.GetDataForEmployees(new DateTime(2023, 12, 31), AverageCalcMethod.Arithmetic, new List<IEmplData> { employee }, CancellationToken.None).Cast<Z06EmployeeData>().Single();

            Assert.Equal(0, first.LiczbaPracownikowPonizejMinimalnegoWynagrodzeniaNaKoniecRoku);
            Assert.Equal(1, second.LiczbaPracownikowPonizejMinimalnegoWynagrodzeniaNaKoniecRoku);
        }

        /// <summary>
        /// The Z-06 of 2023 with the details of employee 1, written as the viewer writes them: that
        /// employee's figures and the company's.
        /// </summary>
        private static JToken[] Z06EmployeeAndTotal(IUnityContainer container)
        {
            // Fixed to 2023 with ClosedTerm true for every Z-06 test that uses this helper; the
            // answers each test sets up decide the figures.
            var content = new Z06ReportContent("1.0", container.Resolve<ICompanyDataService>()) { Year = 2023, ClosedTerm = true };

            var reports = container.Resolve<IReportParametersService>().GetZ06ReportParameters(container.Resolve<IZ06Report>(), AverageCalcMethod.Arithmetic,
                new DateTime(2023, 12, 31), true, new List<int> { 1 }, content, "layouts", CancellationToken.None);
            var files = Show(container, reports);

            Assert.Equal(new[] { "Z06Details.json", "Z06.json" }, files.Select(Path.GetFileName));
            // Single fails unless the details file lists exactly one employee, the one the calling
            // test added.
            var employee = JObject.Parse(File.ReadAllText(files[0]))["Data"][0]["EmployeesData"].Single();
            // The employee row and the company figures are returned in that order as tokens, so
            // the callers read both with the same keys.
            return new[] { employee, JObject.Parse(File.ReadAllText(files[1]))["Data"][0]["Data"] };
        }
    }
}
