// Stands in for the database's store of the new-employee wizard's progress
// (IEmployeeWizardStateRepository): keeps each employee's state in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard;

namespace Stubs.Host
{
    public class EmployeeWizardStateRepository : IEmployeeWizardStateRepository
    {
        private readonly Dictionary<int, int> currentTabs = new Dictionary<int, int>();
        private readonly Dictionary<int, int[]> visitedTabs = new Dictionary<int, int[]>();
        private readonly Dictionary<int, DateTime> employmentDates = new Dictionary<int, DateTime>();
        private readonly Dictionary<int, List<int>> events = new Dictionary<int, List<int>>();

        public HashSet<int> Finished { get; } = new HashSet<int>();

        public HashSet<int> ExistingEmployees { get; } = new HashSet<int>();

        public void FinishWizard(int empId)
        {
            Finished.Add(empId);
        }

        public void SaveEmploymentDate(int empId, DateTime employmentDate)
        {
            employmentDates[empId] = employmentDate;
        }

        public void SaverExistingEmployeeMarker(int empId, bool existed)
        {
            if (existed)
            {
                ExistingEmployees.Add(empId);
            }
            else
            {
                ExistingEmployees.Remove(empId);
            }
        }

        public bool SaveWizardStateForEmployee(int empId, int currentTabIndex, IEnumerable<int> visitedTabIndexes)
        {
            currentTabs[empId] = currentTabIndex;
            visitedTabs[empId] = visitedTabIndexes.ToArray();
            return true;
        }

        /// <summary>
        /// 1 (the first page) for an employee with no stored state.
        /// </summary>
        public int GetCurrentTabIndexForEmployee(int empId)
        {
            return currentTabs.TryGetValue(empId, out var index) ? index : 1;
        }

        public IEnumerable<int> GetVisitedTabIndexesForEmployee(int empId)
        {
            return visitedTabs.TryGetValue(empId, out var indexes) ? indexes : Array.Empty<int>();
        }

        public DateTime GetEmploymentDate(int empId)
        {
            return employmentDates.TryGetValue(empId, out var date) ? date : DateTime.MinValue;
        }

        public bool IsWizardForExistingEmployee(int empId)
        {
            return ExistingEmployees.Contains(empId);
        }

        public void SaveEvent(int empId, int eventDefId)
        {
            if (!events.TryGetValue(empId, out var defIds))
            {
                events[empId] = defIds = new List<int>();
            }
            if (!defIds.Contains(eventDefId))
            {
                defIds.Add(eventDefId);
            }
        }

        public void DeleteEvents(int empId, int[] eventDefIds)
        {
            if (events.TryGetValue(empId, out var defIds))
            {
                defIds.RemoveAll(eventDefIds.Contains);
            }
        }

        public IEnumerable<int> ReadEvents(int empId)
        {
            return events.TryGetValue(empId, out var defIds) ? defIds.ToArray() : Array.Empty<int>();
        }
    }
}
