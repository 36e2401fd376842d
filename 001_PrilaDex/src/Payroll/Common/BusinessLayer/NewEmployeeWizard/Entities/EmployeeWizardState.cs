/*
 * Records where a new-employee wizard stands for one employee: the current tab, the tabs visited
 * so far and the events as strings, whether the employee already existed, and an optional
 * employment date.
 */
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.NewEmployeeWizard.Entities
{
    public class EmployeeWizardState
    {
        public int Id
        {
            get;
            set;
        }

        public int EmployeeId
        {
            get;
            set;
        }

        public int CurrentTabIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Visited tabs are kept in a single string rather than a collection, so whatever writes it
        /// and reads it must agree on the format.
        /// </summary>
        public string VisitedTabIndexes
        {
            get;
            set;
        }

        public string Events
        {
            get;
            set;
        }

        public bool ExistingEmployee
        {
            get;
            set;
        }

        public DateTime? EmploymentDate
        {
            get;
            set;
        }
    }
}
