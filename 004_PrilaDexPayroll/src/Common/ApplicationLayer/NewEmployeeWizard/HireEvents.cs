/*
 * Decides whether an employee is hired on a date and undoes a hiring. Both methods first load
 * events from the date to DateTime.MaxValue. IsHired looks for a work-type event whose range
 * covers the date. UnHireEmployee lists any blocking events in an error message and refuses;
 * otherwise it removes the wizard-related events.
 */
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public partial class HireEvents : IHireEvents
    {
        private readonly Lazy<IEmployeeEvents> empEvents;
        private readonly Lazy<IWizardHrDataStorage> wizardStorage;
        private readonly ISageMessageBoxService msgService;

        public HireEvents(Lazy<IEmployeeEvents> empEvents, Lazy<IWizardHrDataStorage> wizardStorage, ISageMessageBoxService msgService)
        {
            this.empEvents = empEvents;
            this.wizardStorage = wizardStorage;
            this.msgService = msgService;
        }

        /// <summary>Czy pracownik jest zatrudniony w danym momencie.</summary>
        public bool IsHired(DateTime employmentDate)
        {
            if (employmentDate == DateTime.MinValue)
            {
                return false;
            }
            empEvents.Value.LoadEvents(employmentDate, DateTime.MaxValue);
            return empEvents.Value.GetLoadedEventDefIds(true).Keys
                .Any(x => EmployeeEventsMappings.WorkTypeEventIdList.Contains(x) 
                    && empEvents.Value.GetLoadedEventRanges(x).Any(range => range.Contains(employmentDate)));
        }

        public bool UnHireEmployee(DateTime employmentDate)
        {
            if (employmentDate == DateTime.MinValue)
            {
                return false;
            }
            empEvents.Value.LoadEvents(employmentDate, DateTime.MaxValue);
            // This is a deferred query, so each later Any, Where or FirstOrDefault walks the
            // loaded events again. Within each id, ranges come in order of their begin dates.
            var savedEvents = empEvents.Value.GetLoadedEventDefIds(false)
                .SelectMany(x => empEvents.Value.GetLoadedEventRanges(x.Key).OrderBy(range =>range.Begin)
                    .Select(range => new { DefId = x.Key, Name = x.Value, Range = range }));
            var empDateRelatedDefs = WizardConfiguration.UsedEventDefIds
                .Concat(EmployeeEventsMappings.SubEvents)
                .Concat(EmployeeEventsMappings.WorkAgreementEventIdList)
                .Concat(EmployeeEventsMappings.WorkTypeEventIdList);
            var creatorRelatedDefs = empDateRelatedDefs.Concat(EmployeeEventsMappings.EndWorkAgreementEventIdList);
            // Any loaded event outside the wizard-related ids blocks, whatever its dates.
            var aliensOfHiring = savedEvents.Where(x => !creatorRelatedDefs.Contains(x.DefId));
            // A wizard-related event also blocks when its range does not cover the employment
            // date, such as a work-type period that starts later.
            var alliesOfHiring = savedEvents.Where(x => empDateRelatedDefs.Contains(x.DefId) && !x.Range.Contains(employmentDate));
            // For each end-agreement id, the earliest occurrence is allowed and every later one
            // blocks; with two such events, only the second is listed.
            var relatedActionsToRemove = EmployeeEventsMappings.EndWorkAgreementEventIdList
                .ToDictionary(x => x, x => savedEvents.Where(ev => ev.DefId == x).Skip(1))
                .Where(x => x.Value.Any())
                .SelectMany(x => x.Value);
            var blockingToRemove = aliensOfHiring.Concat(alliesOfHiring).Concat(relatedActionsToRemove);
            if (blockingToRemove.Any())
            {
                msgService.ShowError("Nie można cofnąć zatrudnienia. Należy najpierw usunąć następujące zdarzenia:"
                    + Environment.NewLine
                    + string.Join(Environment.NewLine, blockingToRemove.Select(x => $"{x.Name}: {x.Range}")));
                return false;
            }
            // Removes the earliest end-agreement event at its own begin date, then removes each
            // wizard-related id at the employment date.
            foreach (var ev in EmployeeEventsMappings.EndWorkAgreementEventIdList
                .Select(x => savedEvents.FirstOrDefault(ev => ev.DefId == x))
                .Where(x => x != null && x.DefId > 0))
            {
                empEvents.Value.RemoveEvent(ev.DefId, ev.Range.Begin);
            }
            foreach (var defId in empDateRelatedDefs)
            {
                empEvents.Value.RemoveEvent(defId, employmentDate);
            }
            return true;
        }
    }
}
