/*
 * Builds the Z-06 title from the year alone, unlike the Z-03 title, which also names a quarter;
 * both constructors only forward to ReportMetricData.
 */
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Payroll.Common.BusinessLayer.Z20;
using PrilaDex.Payroll.GUS.Interfaces;
using System;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    public class Z06ReportContent : ReportMetricData
    {
        public override string ReportTitle
        {
            get
            {
                return $"Dane do Z-06{Environment.NewLine}za {Year} r.";
            }
        }

        public Z06ReportContent() : base() { }

        public Z06ReportContent(string appInfoProductVersion, ICompanyDataService companyDataService) : base(appInfoProductVersion, companyDataService) { }
    }
}
