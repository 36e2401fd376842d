/*
 * Base for GUS report headers: it holds company identity, period and version text, and derives the
 * printable company block, the calculation-method line and the footer from them. Subclasses supply
 * only the title.
 */
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Payroll.GUS.Interfaces;
using System;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    public abstract class ReportMetricData :  IReportMetricData
    {
        /// <summary>
        /// Recomputed on every read, so the footer shows the day it is rendered, not the day the
        /// object was created.
        /// </summary>
        public string PresentationDate => DateTime.Today.ToString("yyyy-MM-dd");

        public string AppVersion { get; set; }

        public string CompanyName { get; set; }

        public string CompanyNip { get; set; }

        public string CompanyRegon { get; set; }

        public string Month { get; set; }

        public int Quarter { get; set; }

        public int Year { get; set; }

        public abstract string ReportTitle { get; }

        public string AverageMethodCalcName { get; set; }
        
        public bool ClosedTerm { get; set; }

        public string CalcMethodInfo => $"Metoda wyliczenia przeciętnego zatrudnienia: {AverageMethodCalcName}";

        /// <summary>
        /// An open term adds "*" right after the print date, giving "Druk: &lt;date&gt;*
        /// &lt;version&gt;"; a closed term prints no mark.
        /// </summary>
        public string FooterInfo => $"Druk: {PresentationDate}{(this.ClosedTerm ? string.Empty : "*")} {AppVersion}";

        public string CompanyInfo => $"Firma: {CompanyName}{Environment.NewLine}NIP: {CompanyNip}{Environment.NewLine}Regon: {CompanyRegon}";

        public ReportMetricData() { }

        /// <summary>
        /// Reads company data once, here; the parameterless constructor leaves the version and
        /// company fields null.
        /// </summary>
        public ReportMetricData(string appInfoProductVersion, ICompanyDataService companyDataService)
        {
            var companyData = companyDataService.GetCompanyData();

            this.AppVersion = appInfoProductVersion;
            this.CompanyName = companyData.ShortName;
            this.CompanyNip = companyData.Nip;
            this.CompanyRegon = companyData.Regon;
        }
    }
}
