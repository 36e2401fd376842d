/*
 * Tests CalculationOfContributions against a PpkHost whose Sql object returns rows registered
 * under a procedure name or query text. Calculate registers the month's rows for
 * kd_PPK_GetContributions, builds the calculator from the host's repositories and asks for March
 * 2024 over periods 1 and 2 for employee 7. The tests check per-employee summing, the split of
 * negative parts into corrections, the reduced-rate flag, and which stored contribution a
 * correction attaches to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using Xunit;

namespace PrilaDex.Tests.PPK
{
    public class PpkContributionTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test works on its own host and
        /// repositories.
        /// </summary>
        private readonly PpkHost host = new PpkHost();

        private List<SKLADKA> Calculate(params SKLADKA[] rows)
        {
            // Rows registered under this procedure name are what the calculation reads back as the
            // month's contribution rows.
            host.Sql.Register("[KD].[kd_PPK_GetContributions]", rows);
            var calculation = new CalculationOfContributions(host.Get<IPpkContributionCorrectionRepository>(), host.Get<IPpkContributionCorrectionAccountRepository>(),
                host.Get<IPpkContributionRepository>(), null, null, null, host.Sql, host.ActualData());
            // Month 2024-03, payroll periods 1 and 2, employee 7.
            return calculation.GetContributions(new DateTime(2024, 3, 1), new List<int> { 1, 2 }, new List<int> { 7 });
        }

        [Fact]
        public void ContributionsOfAnEmployeeAreSummedForTheMonth()
        {
            // The two period rows add up as follows: employee basic 20+10=30, employer basic
            // 15+0=15, employer additional 0+5=5, pay base 1000+500=1500. The result is a single
            // row, which keeps both source rows in skladkaOnPlus.
            var result = Calculate(
                new SKLADKA { ID_KIP = 7, IdOkresu = 1, UCZ_WAR_POD = 20, FIR_WAR_POD = 15, PodstawaWynagrodzenia = 1000, Proc_WPL_Podst_Prac = 2 },
                new SKLADKA { ID_KIP = 7, IdOkresu = 2, UCZ_WAR_POD = 10, FIR_WAR_DOD = 5, PodstawaWynagrodzenia = 500, Proc_WPL_Podst_Prac = 2 }).Single();

            Assert.Equal(7, result.ID_KIP);
            // The period is the requested month in year-month form.
            Assert.Equal("2024-03", result.SKL_ZA_OKRES);
            Assert.Equal(30, result.UCZ_WAR_POD);
            Assert.Equal(15, result.FIR_WAR_POD);
            Assert.Equal(5, result.FIR_WAR_DOD);
            Assert.Equal(1500, result.PodstawaWynagrodzenia);
            Assert.Equal(2, result.skladkaOnPlus.Count);
        }

        [Fact]
        public void NegativePartsAreSplitOffAsCorrectionsAndLeftOutOfTheSum()
        {
            // The employer's -15 leaves the summed row and moves to a correction row; the positive
            // employee 20 stays in the sum.
            var result = Calculate(new SKLADKA { ID_KIP = 7, IdOkresu = 1, UCZ_WAR_POD = 20, FIR_WAR_POD = -15 }).Single();

            Assert.Equal(20, result.UCZ_WAR_POD);
            Assert.Equal(0, result.FIR_WAR_POD);
            var minus = result.skladkaOnMinus.Single();
            Assert.Equal(-15, minus.FIR_WAR_POD);
            Assert.Equal(0, minus.UCZ_WAR_POD);
        }

        /// <summary>
        /// A rate of 0.5 is flagged "T" and a rate of exactly 2 is flagged "N", so the limit itself
        /// does not count as reduced.
        /// </summary>
        [Theory]
        [InlineData(0.5, "T")]
        [InlineData(2, "N")]
        public void ReducedEmployeeRateIsFlaggedBelowTwoPercent(double rate, string flag)
        {
            var result = Calculate(new SKLADKA { ID_KIP = 7, IdOkresu = 1, UCZ_WAR_POD = 5, Proc_WPL_Podst_Prac = rate }).Single();

            Assert.Equal(flag, result.UCZ_OBNIZ_SKL_POD);
        }

        /// <summary>
        /// The corrected period links to a payroll period whose calculated contribution has no
        /// readable XML: that contribution is skipped and the month's other one takes the correction.
        /// </summary>
        [Fact]
        public void CorrectionSkipsTheContributionOfItsLinkedPeriodWhenItsXmlIsUnreadable()
        {
            var writer = new StringWriter();
            // Readable XML for the second stored contribution, the one the correction is expected
            // to land on.
            new XmlSerializer(typeof(SKLADKA)).Serialize(writer, new SKLADKA { ID_KIP = 7, UCZ_WAR_POD = 30 });
            var contributions = host.Get<IPpkContributionRepository>();
            // Empty XML for the contribution of period 5, the period that the correction's period
            // is linked to below.
            contributions.SavePpkContribution(new PpkContribution { EmployeeId = 7, IdOkresu = 5, Year = 2024, Month = 2, Status = ContributionStatusType.Calculated, ContributionXml = string.Empty });
            contributions.SavePpkContribution(new PpkContribution { EmployeeId = 7, IdOkresu = 6, Year = 2024, Month = 2, Status = ContributionStatusType.Calculated, ContributionXml = writer.ToString() });
            // A correction for period 3, dated February 2024, with an employee basic amount of 10.
            host.Get<IPpkContributionCorrectionRepository>().AddUpdateCorrection(new PpkContributionCorrection { EmployeeId = 7, IdOkresu = 3, DateCorrection = new DateTime(2024, 2, 1), WPL_Podst_Prac = 10 });
            // The query answers 5 as the period corrected by period 3, which points the correction
            // at the contribution with empty XML.
            host.Sql.Register("select korygowany from KD.OKRESY where Id = 3", (int?)5);
            var calculation = new CalculationOfContributions(host.Get<IPpkContributionCorrectionRepository>(), host.Get<IPpkContributionCorrectionAccountRepository>(),
                contributions, null, null, null, host.Sql, host.ActualData());
            var participant = new UCZESTNIK { ID_KADRY = "7" };

            // Run on a pool thread and bounded at 10 seconds. Wait returns false on timeout, so a
            // hang fails the assertion instead of blocking the test run.
            Assert.True(Task.Run(() => calculation.PrepareCorectionToSend(new List<UCZESTNIK> { participant }, new DateTime(2024, 3, 1), new List<int> { 7 })).Wait(10000));
            var korekta = participant.DANE_KOREKT.Single();
            // Id 2 is the second saved contribution, the one with readable XML.
            Assert.Equal(2, korekta.IdContribution);
            // The correction's WPL_Podst_Prac of 10 arrives as the employee basic part.
            Assert.Equal(10, korekta.UCZ_WAR_POD);
        }
    }
}
