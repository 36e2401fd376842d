/*
 * Drives hiring and the wizard's event handling over EmployeeEventsLog. HireEvents writes to the
 * log through a Lazy wrapper. EmployeeWizardEvents keeps a chosen event in the wizard state
 * repository until event 13 is in the log, and after that it puts the event straight into the log.
 */
using System;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.NewEmployee
{
    public class HireEventsTests
    {
        private static readonly DateTime Hired = new DateTime(2024, 3, 1);
        private readonly EmployeeEventsLog events = new EmployeeEventsLog();
        private readonly EmployeeWizardStateRepository repo = new EmployeeWizardStateRepository();

        private HireEvents Hire() => new HireEvents(new Lazy<IEmployeeEvents>(() => events), null, null);

        /// <summary>
        /// New helpers are made on every call but share these fields, so all state lives in the log
        /// and the repository.
        /// </summary>
        private EmployeeWizardEvents WizardEvents() => new EmployeeWizardEvents(7, new Lazy<IEmployeeEvents>(() => events), repo, Hire());

        [Fact]
        public void FixedTermHourlyContractHiresWithItsEventAndAgreement()
        {
            var contract = new DictionaryElement(DictionaryName.RodzajeUmowy, "czas określony", 1, 2, "2");
            var payment = new DictionaryElement("stawka godzinowa", 2);

            // A fixed-term contract with hourly pay records events 60 and 68, and the first of
            // them is asked to deactivate "Szkolenie BHP".
            Assert.True(Hire().HireEmployee(Hired, contract, payment));

            Assert.Equal(new[] { 60, 68 }, events.Events.Select(x => x.Item1));
            Assert.Contains("Szkolenie BHP", events.Deactivated[0].Item2);
            Assert.True(Hire().IsHired(Hired));
            Assert.False(Hire().IsHired(Hired.AddDays(1)));
        }

        [Fact]
        public void HireIsUndoneWithItsFirstEndOfAgreement()
        {
            events.Add(13, Hired, Hired);
            events.Add(14, Hired, Hired);
            events.Add(40, Hired.AddMonths(6), Hired.AddMonths(6));

            // The event six months after the hire is removed along with the two on the hire date.
            Assert.True(Hire().UnHireEmployee(Hired));

            Assert.Empty(events.Events);
        }

        [Fact]
        public void EventChosenBeforeTheHireWaitsInTheWizardState()
        {
            WizardEvents().AssignAndExecuteEvent(2832, Hired);
            Assert.Empty(events.Events);
            Assert.Equal(new[] { 2832 }, repo.ReadEvents(7));

            events.Add(13, Hired, Hired);
            // The second SaveEventFromRepo adds nothing, so the log still holds a single 2832
            // event.
            WizardEvents().SaveEventFromRepo(Hired);
            WizardEvents().SaveEventFromRepo(Hired);

            Assert.Single(events.Events, x => x.Item1 == 2832 && x.Item3.Begin == Hired);
            // The wizard refuses event 13 itself and throws InvalidProgramException.
            Assert.Throws<InvalidProgramException>(() => WizardEvents().AssignAndExecuteEvent(13, Hired));
        }

        [Fact]
        public void EventChosenAfterTheHireIsAddedToTheEmployeeEvents()
        {
            events.Add(13, Hired, Hired);

            WizardEvents().AssignAndExecuteEvent(2832, Hired);

            Assert.Single(events.Events, x => x.Item1 == 2832 && x.Item3.Begin == Hired);
        }
    }
}
