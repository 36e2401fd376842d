using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard
{
    /// <summary>
    /// The stored progress of the new-employee wizard per employee: pages (1-based indexes),
    /// employment date, existing-employee marker and the events chosen.
    /// </summary>
    public interface IEmployeeWizardStateRepository
    {
        void FinishWizard(int empId);

        void SaveEmploymentDate(int empId, DateTime employmentDate);

        void SaverExistingEmployeeMarker(int empId, bool existed);

        bool SaveWizardStateForEmployee(int empId, int currentTabIndex, IEnumerable<int> visitedTabIndexes);

        int GetCurrentTabIndexForEmployee(int empId);

        IEnumerable<int> GetVisitedTabIndexesForEmployee(int empId);

        DateTime GetEmploymentDate(int empId);

        bool IsWizardForExistingEmployee(int empId);

        void SaveEvent(int empId, int eventDefId);

        void DeleteEvents(int empId, int[] eventDefIds);

        IEnumerable<int> ReadEvents(int empId);
    }
}
