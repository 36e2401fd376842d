/*
 * Runs the whole wizard for employee 7 through WizardStart, which holds the stub container and HR
 * manager and is disposed after each test. The constructor loads three dictionaries, an employment
 * component with a contract type, a date and an amount, and an empty insurance component. It also
 * stores a wizard state that reopens on the insurance page. The tests open the wizard, work on
 * that page, and then either open it again or check the events written.
 */
using System;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard;
using PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.NewEmployee
{
    /// <summary>
    /// Employee 7 in the wizard, left on the insurance page: employed from Hired on a fixed-term
    /// contract at 5000 a month, no insurance title yet.
    /// </summary>
    public sealed class WizardTests : IDisposable
    {
        private static readonly DateTime Hired = new DateTime(2024, 3, 1);
        private readonly WizardStart start = new WizardStart();

        public WizardTests()
        {
            start.Dictionary(DictionaryName.RodzajeUmowy, 1, Tuple.Create("czas nieokreślony", 1, "1"), Tuple.Create("czas określony", 2, "2"));
            start.Dictionary(DictionaryName.CzestotliwosciWynagrodzenia, 30, Tuple.Create("stała kwota", 1, (string)null));
            start.Dictionary(DictionaryName.TytulyUbezpieczen, 50, Tuple.Create("pracownik", 4, "0110"), Tuple.Create("uczeń", 5, "0120"));
            // Attributes 8488, 8512 and 13465 get a dictionary, a date and a numeric type; 8488
            // uses dictionary 1, so the row value "2" is element 2 of that dictionary.
            var employment = start.Hr.Component(7, 8489, 8488, 8512, 13465);
            employment.Types[8488] = HrValueType.Dictionary;
            employment.Types[8512] = HrValueType.Date;
            employment.Types[13465] = HrValueType.Numeric;
            employment.Dictionaries[8488] = 1;
            employment.AddRow(Hired, DateTime.MaxValue, "2", "2024-03-01", "5000");
            var insurance = start.Hr.Component(7, 13323, 13333);
            insurance.Types[13333] = HrValueType.Dictionary;
            insurance.Dictionaries[13333] = 50;
            var state = (EmployeeWizardStateRepository)start.Container.Resolve<IEmployeeWizardStateRepository>();
            // Current page 4 and visited pages 2 and 4 are stored, which Open relies on when it
            // casts CurrentPage to InsuranceDataViewModel.
            state.SaveWizardStateForEmployee(7, 4, new[] { 2, 4 });
            state.SaveEmploymentDate(7, Hired);
        }

        public void Dispose() => start.Dispose();

        /// <summary>
        /// Each call opens a new wizard from the stored data, so a second call in a test reads what
        /// the first one saved.
        /// </summary>
        private InsuranceDataViewModel Open() => (InsuranceDataViewModel)start.Open(7).CurrentPage;

        [Fact]
        public void InsuranceTitlePickedIsSavedAndBackWhenTheWizardIsReopened()
        {
            var wizard = start.Open(7);
            var page = (InsuranceDataViewModel)wizard.CurrentPage;
            page.SelectedInsuranceName = page.InsuranceNames.Single(x => x.Value == "uczeń");

            // CanBeClosed returns true, and the reopened page shows that the picked title was
            // saved along the way.
            Assert.True(wizard.CanBeClosed());

            Assert.Equal("uczeń", Open().SelectedInsuranceName?.Value);
        }

        [Fact]
        public void HireOnTheInsurancePageAddsTheEventsOfTheStoredContractAndPay()
        {
            var page = Open();
            Assert.True(page.CanHireEmployee());

            page.HireEmployee();

            var events = ((EventMgr)start.Container.Resolve<IEventMgr>()).Events;
            // Hiring writes events 36 and 38 on Hired for employee 7, in that order, and the hire
            // button then shows the undo text.
            Assert.Equal(new[] { 36, 38 }, events.Where(x => x.IdPracownika == 7 && x.DataOd == Hired).Select(x => (int)x.IdDef));
            Assert.Equal("Cofnij zatrudnienie", page.HireButtonText);
        }
    }
}
