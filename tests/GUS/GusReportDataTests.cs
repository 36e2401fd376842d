/*
 * Checks the GUS period arithmetic and the Z-03 header texts without a container. The nested
 * service hands fixed company data straight to the report content, and the content's title,
 * company block and footer are then compared with the expected strings.
 */
using System;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Payroll.GUS.BusinessLayer;
using Xunit;

namespace PrilaDex.Tests.GUS
{
    public class GusReportDataTests
    {
        /// <summary>
        /// Stands in for the company data service so the header test needs no host; every call
        /// returns a new object holding the same three values.
        /// </summary>
        private class CompanyDataService : ICompanyDataService
        {
            public CompanyData GetCompanyData()
            {
                return new CompanyData { ShortName = "Firma", Nip = "6762000000", Regon = "123456785" };
            }
        }

        [Theory]
        [InlineData(2024, 2, 0, "2024-02-01", "2024-02-29", "2024-02")]
        [InlineData(2023, 0, 3, "2023-07-01", "2023-09-30", "2023 kwartał 3")]
        [InlineData(2023, 0, 0, "2023-01-01", "2023-12-31", "2023")]
        public void PeriodGivesItsFirstAndLastDay(int year, int month, int quarter, string first, string last, string text)
        {
            // Month 0 with quarter 0 asks for the whole year; 2024 is a leap year, so month 2 ends
            // on the 29th.
            var period = new GusPeriod(year, month, quarter);

            Assert.Equal(DateTime.Parse(first), period.GetFirstDayOfPeriod());
            Assert.Equal(DateTime.Parse(last), period.GetLastDayOfPeriod());
            Assert.Equal(text, period.ToString());
        }

        [Fact]
        public void Z03HeaderCarriesCompanyQuarterAndOpenPeriodMark()
        {
            // With ClosedTerm false an asterisk follows the print date in the footer, and quarter
            // 3 is written in the title as III.
            var content = new Z03ReportContent("1.0", new CompanyDataService()) { Quarter = 3, Year = 2023, ClosedTerm = false };

            Assert.Equal($"Dane do Z-03{Environment.NewLine}za okres od początku roku do końca III kwartału 2023 r.", content.ReportTitle);
            Assert.Equal($"Firma: Firma{Environment.NewLine}NIP: 6762000000{Environment.NewLine}Regon: 123456785", content.CompanyInfo);
            Assert.Equal($"Druk: {DateTime.Today:yyyy-MM-dd}* 1.0", content.FooterInfo);
        }
    }
}
