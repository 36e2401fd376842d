/*
 * Keeps the employees picked for the absence list and a one-line summary of them. Employees come
 * either from the manager's multi-choice window or from SetEmployee directly; a non-empty list
 * replaces SelectedEmployee, sets the summary and raises EmployeeSelectionChanged.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PrilaDex.Payroll.Interfaces.Business;
    using PrilaDex.Payroll.Interfaces.Cpp;

    public class SelectEmployeeMultiSelectionViewmodel
    {
        private readonly ICppEmployeeMgr empMgr;

        public event EventHandler EmployeeSelectionChanged;

        public SelectEmployeeMultiSelectionViewmodel(ICppEmployeeMgr empMgr)
        {
            this.empMgr = empMgr;
        }

        public void EmployeeMultiSelection()
        {
            var empData = this.empMgr.ShowWindowChooseMulti();
            // A cancelled or empty choice leaves the current selection and raises nothing.
            if (empData?.Count > 0)
            {
                this.SetEmployee(empData);
            }
        }

        public void SetEmployee(List<IEmplData> empl)
        {
            if (empl?.Count > 0)
            {
                this.SelectedEmployee = empl;
                var emp = empl.FirstOrDefault();
                if (emp != null)
                {
                    this.EmployeeText = $"{emp.Surname} {emp.Name1} - {emp.id}";
                }

                // Replaces the single-employee text, e.g. three employees give a count text with
                // 3.
                if (empl?.Count > 1)
                {
                    this.EmployeeText = "Wybrano " + empl.Count + " pracowników";
                }

                this.EmployeeSelectionChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                // Only the text is cleared; SelectedEmployee keeps its old list and no event is
                // raised.
                this.EmployeeText = null;
            }
        }

        public virtual List<IEmplData> SelectedEmployee { get; set; }

        public virtual string EmployeeText { get; set; }
    }
}
