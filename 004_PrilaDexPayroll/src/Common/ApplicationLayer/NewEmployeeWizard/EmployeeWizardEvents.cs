/*
 * Mirrors the wizard's event choices for one employee into two stores. Each accepted choice is
 * always written to or deleted from the wizard state repository, keyed by empId. The employee
 * event store changes only when an employment date is set, and for assignment only when the
 * employee is also hired on it. Every access to the event store first loads events from that date
 * to DateTime.MaxValue, because the lookups that follow read only loaded events.
 */
using PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public class EmployeeWizardEvents : IWizardEvents
    {
        private readonly int empId;
        /// <summary>
        /// This is Lazy, so calls that return early on DateTime.MinValue never create the event
        /// store.
        /// </summary>
        private readonly Lazy<IEmployeeEvents> empEvents;
        private readonly IEmployeeWizardStateRepository wizardRepo;
        private readonly IHireEvents hireEvents;

        public EmployeeWizardEvents(int empId, Lazy<IEmployeeEvents> empEvents, IEmployeeWizardStateRepository wizardRepo, IHireEvents hireEvents)
        {
            this.empId = empId;
            this.empEvents = empEvents;
            this.wizardRepo = wizardRepo;
            this.hireEvents = hireEvents;
        }

        public void AssignAndExecuteEvent(int eventDefId, DateTime employmentDate)
        {
            if (!WizardConfiguration.UsedEventDefIds.Contains(eventDefId))
            {
                throw new InvalidProgramException($"Kreator nie wspiera identyfikatora zdarzenia o defId = {eventDefId}.");
            }
            wizardRepo.SaveEvent(empId, eventDefId);
            // A choice saved for an employee who is not yet hired stays only in the repository;
            // SaveEventFromRepo later copies the repository ids into the event store.
            if (employmentDate == DateTime.MinValue || !hireEvents.IsHired(employmentDate))
            {
                return;
            }
            empEvents.Value.LoadEvents(employmentDate, DateTime.MaxValue);
            AssignAndExecuteEventIfMissing(eventDefId, employmentDate);
        }

        public void RemoveEvent(int eventDefId, DateTime employmentDate)
        {
            if (!WizardConfiguration.UsedEventDefIds.Contains(eventDefId))
            {
                throw new InvalidProgramException($"Kreator nie wspiera identyfikatora zdarzenia o defId = {eventDefId}.");
            }
            wizardRepo.DeleteEvents(empId, new[] { eventDefId });
            // Unlike assignment, removal from the event store does not depend on IsHired.
            if (employmentDate == DateTime.MinValue)
            {
                return;
            }
            empEvents.Value.LoadEvents(employmentDate, DateTime.MaxValue);
            empEvents.Value.RemoveEvent(eventDefId, employmentDate);
        }

        public IEnumerable<int> ReadEventDefIds(DateTime employmentDate)
        {
            // With no date set, even the ids saved in the repository are not returned.
            if (employmentDate == DateTime.MinValue)
            {
                return Array.Empty<int>();
            }
            empEvents.Value.LoadEvents(employmentDate, DateTime.MaxValue);
            // The result holds each id only once: ids whose loaded range covers the date, plus
            // every id saved in the repository. The range filtering is deferred until the caller
            // enumerates the result.
            return empEvents.Value.GetLoadedEventDefIds(false).Keys
                .Where(x => empEvents.Value.GetLoadedEventRanges(x).Any(range => range.Contains(employmentDate)))
                .Concat(wizardRepo.ReadEvents(empId)).Distinct();
        }

        public void SaveEventFromRepo(DateTime employmentDate)
        {
            // Unlike the other methods, this one has no DateTime.MinValue or IsHired check.
            empEvents.Value.LoadEvents(employmentDate, DateTime.MaxValue);
            foreach (var defId in wizardRepo.ReadEvents(empId))
            {
                AssignAndExecuteEventIfMissing(defId, employmentDate);
            }
        }

        private void AssignAndExecuteEventIfMissing(int eventDefId, DateTime date)
        {
            var evRanges = empEvents.Value.GetLoadedEventDefIds(false).ContainsKey(eventDefId)
                ? empEvents.Value.GetLoadedEventRanges(eventDefId)
                : Array.Empty<DateRange>();
            // Only a range that starts exactly on the date counts as present. An earlier range
            // that merely covers the date still leads to a new assignment, for example one
            // beginning 1 January when the date is 1 February.
            if (!evRanges.Any(x => x.Begin == date))
            {
                empEvents.Value.AssignAndExecuteEvent(eventDefId, date, date, Array.Empty<string>());
            }
        }
    }
}
