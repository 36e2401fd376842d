using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using Xunit;

namespace PrilaDex.Tests.PPK
{
    public class PpkContributionTests
    {
        private readonly PpkHost host = new PpkHost();

        /// <summary>
        /// Every call registers the given rows as the contribution procedure's result and asks for
        /// March 2024, periods 1 and 2, employee 7, so every row here uses ID_KIP 7.
        /// </summary>
        private List<SKLADKA> Calculate(params SKLADKA[] rows)
        {
            host.Sql.Register("[KD].[kd_PPK_GetContributions]", rows);
            var calculation = new CalculationOfContributions(host.Get<IPpkContributionCorrectionRepository>(), host.Get<IPpkContributionCorrectionAccountRepository>(),
                host.Get<IPpkContributionRepository>(), null, null, null, host.Sql, host.ActualData());
            return calculation.GetContributions(new DateTime(2024, 3, 1), new List<int> { 1, 2 }, new List<int> { 7 });
        }

        [Fact]
        public void ContributionsOfAnEmployeeAreSummedForTheMonth()
        {
            // Both periods of employee 7 fold into one row for "2024-03": 20 + 10 = 30 employee
            // basic and 1000 + 500 = 1500 base, with each period row kept in skladkaOnPlus.
            var result = Calculate(
                new SKLADKA { ID_KIP = 7, IdOkresu = 1, UCZ_WAR_POD = 20, FIR_WAR_POD = 15, PodstawaWynagrodzenia = 1000, Proc_WPL_Podst_Prac = 2 },
                new SKLADKA { ID_KIP = 7, IdOkresu = 2, UCZ_WAR_POD = 10, FIR_WAR_DOD = 5, PodstawaWynagrodzenia = 500, Proc_WPL_Podst_Prac = 2 }).Single();

            Assert.Equal(7, result.ID_KIP);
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
            // The -15 employer part moves whole to skladkaOnMinus, so the summed row keeps 0 there
            // and the correction row keeps 0 for the positive employee part.
            var result = Calculate(new SKLADKA { ID_KIP = 7, IdOkresu = 1, UCZ_WAR_POD = 20, FIR_WAR_POD = -15 }).Single();

            Assert.Equal(20, result.UCZ_WAR_POD);
            Assert.Equal(0, result.FIR_WAR_POD);
            var minus = result.skladkaOnMinus.Single();
            Assert.Equal(-15, minus.FIR_WAR_POD);
            Assert.Equal(0, minus.UCZ_WAR_POD);
        }

        /// <summary>
        /// The 2 percent rate itself counts as not reduced: 0.5 gives "T", 2 gives "N".
        /// </summary>
        [Theory]
        [InlineData(0.5, "T")]
        [InlineData(2, "N")]
        public void ReducedEmployeeRateIsFlaggedBelowTwoPercent(double rate, string flag)
        {
            var result = Calculate(new SKLADKA { ID_KIP = 7, IdOkresu = 1, UCZ_WAR_POD = 5, Proc_WPL_Podst_Prac = rate }).Single();

            Assert.Equal(flag, result.UCZ_OBNIZ_SKL_POD);
        }
    }
}
