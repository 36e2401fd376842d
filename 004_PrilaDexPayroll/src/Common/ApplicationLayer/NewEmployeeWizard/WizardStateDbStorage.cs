/*
 * Adapts the wizard state to a repository that stores tabs as 1-based indexes into orderedTabs.
 * The Save* methods only buffer values in fields. SaveDone then either marks the wizard finished
 * or writes the employment date, the existing-employee marker and the tab progress. ReadState
 * works in the other direction: it turns stored indexes back into tab names and builds a
 * WizardState, falling back to defaults when the employee id is not positive.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard;

    /// <summary>
    /// Adapter for 'Wizard state' repository
    /// </summary>
    public class WizardStateDbStorage : IWizardStateStorage
    {
        private readonly IEmployeeWizardStateRepository wizardStateRepo;
        /// <summary>
        /// A title's position plus one is the index stored in the repository; for example, the
        /// title at position 0 is stored as 1.
        /// </summary>
        private readonly string[] orderedTabs;

        private bool isCompleted;
        private int empId;
        private string currentTab;
        private string[] visitedTabs;
        private DateTime employmentDate;
        private bool existedEmp;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="wizardStateRepository">Singleton with defined tab 'saving' methods.</param>
        /// <param name="orderedPagesTitles">Titles of the pages in an indexed order.</param>
        public WizardStateDbStorage(IEmployeeWizardStateRepository wizardStateRepository, string[] orderedPagesTitles)
        {
            wizardStateRepo = wizardStateRepository;
            orderedTabs = orderedPagesTitles;
        }

        public void SaveEmpIdentity(int identity, DateTime lastSavedEmpDate, bool existed)
        {
            // Only the id is kept from this call; the date and flag are buffered through
            // SaveEmploymentDate and SaveExistedEmployeeState.
            empId = identity;
        }

        public void SaveCurrentTabName(string tabName)
        {
            // A name not found in orderedTabs is ignored, which leaves the previous current tab
            // (or null) in place.
            if (orderedTabs.Contains(tabName))
            {
                currentTab = tabName;
            }
        }

        public void SaveVisitedTabNames(string[] tabNames)
        {
            // Drops unknown names so that every buffered name maps to a valid index in SaveDone;
            // the order of the input is kept.
            visitedTabs = tabNames.Where(x => orderedTabs.Contains(x)).ToArray();
        }

        public void SaveWizardCompleteState(bool isCompleted)
        {
            this.isCompleted = isCompleted;
        }

        public void SaveEmploymentDate(DateTime date)
        {
            employmentDate = date;
        }

        public void SaveExistedEmployeeState(bool existed)
        {
            existedEmp = existed;
        }

        public bool SaveDone()
        {
            // With no employee yet (id zero or negative), nothing is written and the save reports
            // failure.
            if (empId <= 0)
            {
                return false;
            }

            // For a completed wizard only FinishWizard is called; the progress, date and marker
            // are not written in that case.
            if (isCompleted)
            {
                wizardStateRepo.FinishWizard(empId);
                return true;
            }

            // Persist 'progress'
            var current = currentTab == null ? 1 : Array.IndexOf(orderedTabs, currentTab) + 1;
            // Names become 1-based indexes: with orderedTabs {A, B, C}, a current tab of B becomes
            // 2 and visited {A, C} becomes {1, 3}. A null current tab defaults to 1, the first
            // tab.
            var visited = visitedTabs == null ? Array.Empty<int>() : visitedTabs.Select(name => Array.IndexOf(orderedTabs, name) + 1);
            wizardStateRepo.SaveEmploymentDate(empId, employmentDate);
            wizardStateRepo.SaverExistingEmployeeMarker(empId, existedEmp);
            // The repository's result for the progress write becomes the result of SaveDone.
            return wizardStateRepo.SaveWizardStateForEmployee(empId, current, visited);
        }

        public IWizardState ReadState(int empIdentity)
        {
            string tabToSet;
            if (empIdentity > 0)
            {
                // The stored index is 1-based, so subtracting one gives the array position; a
                // stored 3 selects orderedTabs[2].
                var indexOfNextState = this.wizardStateRepo.GetCurrentTabIndexForEmployee(empIdentity) - 1;
                tabToSet = this.orderedTabs[indexOfNextState];
            }
            else
            {
                // Without a positive id the wizard starts on the first tab; First throws if
                // orderedTabs is empty.
                tabToSet = this.orderedTabs.First();
            }

            IEnumerable<string> orderedVisited;
            if (empIdentity > 0)
            {
                var visitedIndexes = this.wizardStateRepo.GetVisitedTabIndexesForEmployee(empIdentity);
                // Each stored visited index is mapped back the same way, and any duplicates
                // collapse when they are added to the WizardState.
                orderedVisited = visitedIndexes.Select(index => this.orderedTabs[index - 1]);
            }
            else
            {
                orderedVisited = Array.Empty<string>();
            }

            var state = new WizardState();
            state.SetEmployee(empIdentity);
            state.SetCurrentTabName(tabToSet);
            foreach (var visitedTab in orderedVisited)
            {
                state.AddVisitedTabName(visitedTab);
            }

            DateTime empDate;
            // Ids below 1 get DateTime.MinValue here and existed=false below, without any
            // repository lookup.
            if (empIdentity < 1)
            {
                empDate = DateTime.MinValue;
            }
            else
            {
                empDate = this.wizardStateRepo.GetEmploymentDate(empIdentity);
            }

            bool existed;
            if (empIdentity < 1)
            {
                existed = false;
            }
            else
            {
                existed = this.wizardStateRepo.IsWizardForExistingEmployee(empIdentity);
            }

            state.SetEmploymentDate(empDate);
            state.SetExistedEmployeeState(existed);
            return state;
        }
    }
}
