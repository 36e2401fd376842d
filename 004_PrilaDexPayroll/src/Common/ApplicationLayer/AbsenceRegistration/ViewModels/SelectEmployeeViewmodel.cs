/*
 * Tracks the employee an absence form works on. The choice comes from the employee manager's
 * choose-one window or from SetEmployee. Each accepted change updates the display text and raises
 * EmployeeSelectionChanged.
 */
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using System;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class SelectEmployeeViewmodel
    {
        private readonly ICppEmployeeMgr empMgr;

        public event EventHandler EmployeeSelectionChanged;

        public SelectEmployeeViewmodel(ICppEmployeeMgr empMgr)
        {
            this.empMgr = empMgr;
        }

        public void EmployeeSelection()
        {
            IEmplData empl = empMgr.ShowWindowChooseOne();
            SetEmployee(empl);
        }

        public void ClearEmployeeSelection()
        {
            SelectedEmployee = null;
            IsEmployeeSelected = false;
            EmployeeText = null;
            // The event fires even if nothing was selected before.
            EmployeeSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetEmployee(IEmplData empl)
        {
            // A null employee, including a null from the chooser, is ignored: the previous
            // selection stays and no event fires.
            if (empl != null)
            {
                SelectedEmployee = empl;
                // Example: Surname "X", Name1 "Y" and id 42 give "X Y - 42".
                EmployeeText = $"{empl.Surname} {empl.Name1} - {empl.id}";
                IsEmployeeSelected = true;
                EmployeeSelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual IEmplData SelectedEmployee { get; set; }
        public virtual bool IsEmployeeSelected { get; set; }
        public virtual string EmployeeText { get; set; }
        public int EmployeeId => SelectedEmployee?.id ?? 0;
    }
}
