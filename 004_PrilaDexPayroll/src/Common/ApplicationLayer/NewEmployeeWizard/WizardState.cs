/*
 * Holds the new-employee wizard's progress in memory: the employee id, current tab, visited tab
 * names, completion flag, employment date and whether the employee already existed. Setters fill
 * the fields one at a time. Save then pushes them all into an IWizardStateStorage and returns that
 * storage's SaveDone result.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    using System;
    using System.Collections.Generic;
    using PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard;

    public class WizardState : IWizardState
    {
        private readonly List<string> visitedTabs = new List<string>();

        private bool isCompleted;
        private int empId;
        private string currentTab;
        private bool existedEmp;
        public DateTime EmploymentDate { get; private set; }
        public void SetEmployee(int empIdentity)
        {
            this.empId = empIdentity;
        }

        public void SetCurrentTabName(string tabName)
        {
            this.currentTab = tabName;
        }

        public void AddVisitedTabName(string tabName)
        {
            // Visited names stay unique: adding the same tab twice leaves a single entry, and
            // first-insertion order is kept.
            if (!this.visitedTabs.Contains(tabName))
            {
                this.visitedTabs.Add(tabName);
            }
        }

        public void SetWizardCompleteState(bool isCompleted)
        {
            this.isCompleted = isCompleted;
        }

        public bool IsCompleted()
        {
            return this.isCompleted;
        }

        public void SetEmploymentDate(DateTime date)
        {
            this.EmploymentDate = date;
        }

        public void SetExistedEmployeeState(bool existed)
        {
            this.existedEmp = existed;
        }

        public bool Save(IWizardStateStorage storage)
        {
            // The storage only buffers values in these calls, so every Save* call has to come
            // before SaveDone.
            storage.SaveEmpIdentity(this.empId, this.EmploymentDate, this.existedEmp);
            storage.SaveExistedEmployeeState(this.existedEmp);
            storage.SaveVisitedTabNames(this.visitedTabs.ToArray());
            storage.SaveCurrentTabName(this.currentTab);
            storage.SaveWizardCompleteState(this.isCompleted);
            storage.SaveEmploymentDate(this.EmploymentDate);
            // SaveDone does the actual persisting, and its boolean is the result of the whole
            // save.
            return storage.SaveDone();
        }
    }
}
