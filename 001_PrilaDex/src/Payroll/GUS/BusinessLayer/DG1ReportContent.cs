/*
 * Supplies the DG-1 report header: company data, period and footer come from ReportMetricData, and
 * only the title is specific here.
 */
using PrilaDex.Company.Interfaces.Services;
using System;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    public class DG1ReportContent: ReportMetricData
    {
        public override string ReportTitle
        { 
            get
            {
                // Gives two lines: the fixed label, then "za" followed by the Month and Year set
                // on the base.
                return $"Dane do DG-1{Environment.NewLine}za {this.Month} {this.Year} r.";
            }
        }

        public DG1ReportContent() { }

        public DG1ReportContent(string appInfoProductVersion, ICompanyDataService companyDataService): base(appInfoProductVersion, companyDataService)
        {
        }
    }
}
