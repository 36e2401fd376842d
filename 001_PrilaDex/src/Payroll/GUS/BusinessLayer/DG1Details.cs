/*
 * Bundles one DG-1 report header with the per-employee rows behind it; DG1DetailsList is a plain
 * list of such bundles, and the constructor stores both references as given.
 */
using System.Collections.Generic;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    /// <summary>
    /// Klasa do przetwarzania danych DG-1
    /// </summary>
    public class DG1DetailsList : List<DG1Details> { }

    public class DG1Details
    {
        public DG1Details(DG1ReportContent reportContent, List<DG1DataEmployee> employeesData)
        {
            this.ReportContent = reportContent;
            this.EmployeesData = employeesData;
        }

        public DG1ReportContent ReportContent { get; set; }

        public List<DG1DataEmployee> EmployeesData { get; set; }
    }
}
