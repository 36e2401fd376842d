/*
 * Holds reminder query criteria: selected types, a date range, optional employee ids and name, and
 * a sort flag. The protected constructor sets an open range from DateTime.MinValue to
 * DateTime.MaxValue, an empty type list and name sorting on. The public constructor chains to it
 * and overrides only the values it is given.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Reminders.BusinessLayer;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer
{
    public class ReminderFilters
    {
        public List<ReminderType> SelectedTypes { get; private set; }
        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }
        public List<int> EmployeeIds { get; set; }
        public string EmployeeName { get; set; }
        public bool SortByEmployeeName { get; set; }

        public ReminderFilters(IEnumerable<ReminderType> selectedTypes, DateTime? startDate = null, DateTime? endDate = null, IEnumerable<int> employeeIds = null, string employeeName = null, bool sortByEmployeeName = false)
            : this()
        {
            // A null start or end keeps the open bound set by the protected constructor.
            if (startDate != null)
            {
                StartDate = (DateTime)startDate;
            }

            if (endDate != null)
            {
                EndDate = (DateTime)endDate;
            }

            // Null types leave the list empty, so SelectedTypes is never null.
            if (selectedTypes != null)
            {
                SelectedTypes.AddRange(selectedTypes);
            }

            if (employeeIds != null)
            {
                // The ids are copied into a new list; a null argument leaves EmployeeIds null.
                EmployeeIds = new List<int>(employeeIds);
            }

            // An empty name is treated like null and leaves EmployeeName null.
            if (!string.IsNullOrEmpty(employeeName))
            {
                EmployeeName = employeeName;
            }

            // The public constructor always overwrites the true set below, so it defaults to false
            // and only the protected constructor leaves true.
            SortByEmployeeName = sortByEmployeeName;
        }

        protected ReminderFilters()
        {
            StartDate = DateTime.MinValue;
            EndDate = DateTime.MaxValue;
            SelectedTypes = new List<ReminderType>();
            SortByEmployeeName = true;
        }
    }
}
