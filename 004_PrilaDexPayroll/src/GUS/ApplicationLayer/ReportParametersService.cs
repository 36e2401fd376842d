/*
 * Builds queues of print-report parameter objects for the Z03, Z06 and DG1 reports, and runs an
 * employee validation stored procedure over a date range. Each Get method resolves the employee
 * manager from the Unity container and loads the employees for the given ids. It then asks the
 * report object for totals and, when requested, for per-employee data, and wraps each result in a
 * ParametersReport that points at a .repx layout under repixPath. The details entry is enqueued
 * before the totals entry, so a consumer dequeuing in order handles details first. Between steps
 * the shared Cancel helper aborts the work once the token is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;
using PrilaDex.Administration.ApplicationLayer;
using PrilaDex.Administration.BusinessLayer;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Company.Interfaces;
using PrilaDex.Payroll.GUS.BusinessLayer;
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.GUS.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Reports;
using PrilaDex.Reports.Interfaces;
using PrilaDex.Users.Interfaces;

namespace PrilaDex.Payroll.GUS.ApplicationLayer
{
    public class ReportParametersService : IReportParametersService
    {
        /// <summary>
        /// Services are resolved from this container on each call rather than held as fields, so
        /// registrations made after construction are still seen.
        /// </summary>
        public IUnityContainer container;

        public ReportParametersService(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Passes the two dates as the dateBegin and dateEnd parameters and returns the procedure's
        /// rows mapped to TabResult.
        /// </summary>
        public List<TabResult> TestEmployess(DateTime beginDate, DateTime endDate)
        {
            IStoredProcedureManager repositoryStoredProcedures = container.Resolve<IStoredProcedureManager>();
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("dateBegin", beginDate),
                new SqlParameter("dateEnd", endDate),

            };

            var result = repositoryStoredProcedures.RunProcedure<TabResult>("kd.kd_GUS_ValidacjaEmployess", parameters);
            return result;
        }


        /// <summary>
        /// Returns a queue of one entry, or of two when showDataForEmployees is true: Z03 details
        /// first, then Z03 totals.
        /// </summary>
        public Queue<IParmetrsReport> GetZ03ReportParameters(IZ03Report z03Report, AverageCalcMethod averageCalcMethod, DateTime lastDayOfGusPeriod, bool showDataForEmployees, List<int> employeeListId, IReportMetricData reportContent, string repixPath, CancellationToken token)
        {
            var employeeService = container.Resolve<IEmployeeMgr>();
            // The employees are loaded even when showDataForEmployees is false, though only the
            // details branch uses them.
            var employess = employeeService.GetEmployess(employeeListId);

            var printReports = new Queue<IParmetrsReport>();


            Cancel(token);
            // The as cast yields null instead of throwing if GetData returns some other type, and
            // that value goes straight into Z03Total.
            var totalData = z03Report.GetData(lastDayOfGusPeriod, averageCalcMethod, token) as Z03MainData;

            Cancel(token);

            if (showDataForEmployees)
            {
                // Cast throws InvalidCastException if any returned item is not a Z03EmployeeData.
                var data = z03Report.GetDataForEmployees(lastDayOfGusPeriod, averageCalcMethod, employess, token).Cast<Z03EmployeeData>().ToList();

                printReports.Enqueue(new ParametersReport
                {
                    daneraportu = new Z03DetailsList { new Z03Details((reportContent as Z03ReportContent), data) },
                    ReportPath = Path.Combine(repixPath, "Z03Details.repx"),
                    m_strFormTitle = "Zestawienie danych Z-03 - szczegóły",
                    m_strRaportName = "Zestawienie danych Z-03 - szczegóły",
                    m_arrEmployeeIDs = employeeListId
                });
            }

            Cancel(token);

            // The totals entry is always built and enqueued last, after the optional details
            // entry.
            var report = new ParametersReport
            {
                daneraportu = new Z03TotalList { new Z03Total((reportContent as Z03ReportContent), totalData) },
                ReportPath = Path.Combine(repixPath, "Z03.repx"),
                m_strFormTitle = "Zestawienie danych Z03",
                m_strRaportName = "Zestawienie danych Z03",
                m_arrEmployeeIDs = employeeListId
            };
            printReports.Enqueue(report);

            return printReports;
        }

        /// <summary>
        /// Same flow as the Z03 method, but there is no cancellation check between loading the
        /// totals and the showDataForEmployees test.
        /// </summary>
        public Queue<IParmetrsReport> GetZ06ReportParameters(IZ06Report z06Report, AverageCalcMethod averageCalcMethod, DateTime lastDayOfGusPeriod, bool showDataForEmployees, List<int> employeeListId, IReportMetricData reportContent, string repixPath, CancellationToken token)
        {
            var printReports = new Queue<IParmetrsReport>();

            
            var employeeService = container.Resolve<IEmployeeMgr>();
            var employess = employeeService.GetEmployess(employeeListId);

            Cancel(token);

            var totalData = z06Report.GetData(lastDayOfGusPeriod, averageCalcMethod, token) as Z06MainData;

            if (showDataForEmployees)
            {
                // Checking here, just before the per-employee query, skips that work when
                // cancellation arrived during GetData.
                Cancel(token);
                // Cast throws InvalidCastException if any returned item is not a Z06EmployeeData.
                var data = z06Report.GetDataForEmployees(lastDayOfGusPeriod, averageCalcMethod, employess, token).Cast<Z06EmployeeData>().ToList();

                printReports.Enqueue(new ParametersReport
                {
                    daneraportu = new Z06DetailsList { new Z06Details((reportContent as Z06ReportContent), data) },
                    ReportPath = Path.Combine(repixPath, "Z06Details.repx"),
                    m_strFormTitle = "Zestawienie danych Z-06 - szczegóły",
                    m_strRaportName = "Zestawienie danych Z-06 - szczegóły",
                    m_arrEmployeeIDs = employeeListId
                });
            }

            Cancel(token);
            var report = new ParametersReport
            {
                daneraportu = new Z06TotalList { new Z06Total((reportContent as Z06ReportContent), totalData) },
                ReportPath = Path.Combine(repixPath, "Z06.repx"),
                m_strFormTitle = "Zestawienie danych Z06",
                m_strRaportName = "Zestawienie danych Z06",
                m_arrEmployeeIDs = employeeListId
            };
            printReports.Enqueue(report);

            return printReports;
        }

        /// <summary>
        /// Same flow as the Z03 method, using the DG1 data types and the DG1.repx and
        /// DG1Details.repx layouts.
        /// </summary>
        public Queue<IParmetrsReport> GetDG1ReportParameters(IDG1Report dG1Report, AverageCalcMethod averageCalcMethod, DateTime lastDayOfGusPeriod, bool showDataForEmployees, List<int> employeeListId, IReportMetricData reportContent, string repixPath, CancellationToken token)
        {
            var employeeService = container.Resolve<IEmployeeMgr>();
            var employess = employeeService.GetEmployess(employeeListId);
            Cancel(token);
            var printReports = new Queue<IParmetrsReport>();
            // The as cast gives null if GetData returns something other than DG1Data.
            var totalData = dG1Report.GetData(lastDayOfGusPeriod, averageCalcMethod, token) as DG1Data;
            Cancel(token);


            if (showDataForEmployees)
            {
                // Cast throws InvalidCastException if any returned item is not a DG1DataEmployee.
                var data = dG1Report.GetDataForEmployees(lastDayOfGusPeriod, averageCalcMethod, employess, token).Cast<DG1DataEmployee>().ToList();

                printReports.Enqueue(new ParametersReport
                {
                    daneraportu = new DG1DetailsList { new DG1Details((reportContent as DG1ReportContent), data) },
                    ReportPath = Path.Combine(repixPath, "DG1Details.repx"),
                    m_strFormTitle = "Zestawienie danych DG1 - szczegóły",
                    m_strRaportName = "Zestawienie danych DG1 - szczegóły",
                    m_arrEmployeeIDs = employeeListId
                });
            }

            Cancel(token);
            var report = new ParametersReport
            {
                daneraportu = new DG1TotalList { new DG1Total((reportContent as DG1ReportContent), totalData) },
                ReportPath = Path.Combine(repixPath, "DG1.repx"),
                m_strFormTitle = "Zestawienie danych DG1",
                m_strRaportName = "Zestawienie danych DG1",
                m_arrEmployeeIDs = employeeListId
            };
            printReports.Enqueue(report);

            return printReports;
        }

        /// <summary>
        /// Throws OperationCanceledException once the token is cancelled; otherwise it returns and
        /// the caller moves on to its next step.
        /// </summary>
        private static void Cancel(CancellationToken token)
        {
	        if (token.IsCancellationRequested)
	        {
		        token.ThrowIfCancellationRequested();
	        }
		}
    }
}
