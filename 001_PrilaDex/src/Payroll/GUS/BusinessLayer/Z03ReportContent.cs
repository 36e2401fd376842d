/*
 * Supplies the Z-03 report title from the inherited Quarter and Year, turning the quarter number
 * into a Roman numeral; all other behaviour comes from ReportMetricData.
 */
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Payroll.Common.BusinessLayer.Z20;
using PrilaDex.Payroll.GUS.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    public class Z03ReportContent : ReportMetricData
    {
        public override string ReportTitle
        {
            get
            {
                string quarter;
                switch (Quarter)
                {
                    case 1:
                        quarter = "I";
                        break;
                    case 2:
                        quarter = "II";
                        break;
                    case 3:
                        quarter = "III";
                        break;
                    case 4:
                        quarter = "IV";
                        break;
                    default:
                        quarter = "";
                        break;
                }
                return $"Dane do Z-03{Environment.NewLine}za okres od początku roku do końca {quarter} kwartału {Year} r.";
            }
        }

        public Z03ReportContent() : base() { }

        /// <summary>
        /// Passes both arguments unchanged to the base constructor.
        /// </summary>
        public Z03ReportContent(string appInfoProductVersion, ICompanyDataService companyDataService) : base (appInfoProductVersion, companyDataService) { }
    }
}
