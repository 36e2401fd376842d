/*
 * Holds one group of reminders: a header, a reminder type with its sub-types, and the group's
 * appointments. Assigning Reminders sorts them by start time and then by employee data.
 * SetAppointmentsWithoutSorting keeps the order it is given. GetAllNamesFromAppointments returns
 * the employee data of each reminder in alphabetical order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.Interfaces;
using PrilaDex.Users.Interfaces;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer
{
    public class RemindersCollectionData
    {
        private IUnityContainer container;
        /// <summary>
        /// Starts empty and the setter ignores null, so Reminders is never null.
        /// </summary>
        private List<AppointmentInfo> reminders = new List<AppointmentInfo>();

        public string GroupHeader { get; set; }
        public ReminderType Type { get; set; }
        public IEnumerable<ReminderType> SubTypes { get; private set; }
        public List<AppointmentInfo> Reminders
        {
            get
            {
                return reminders;
            }
            set
            {
                // A null value is ignored and the current list kept, so
                // SetAndSortAppointments(null) changes nothing.
                if (value != null)
                {
                    this.reminders = value
                         .OrderBy(x => x.Appointment.Start)
                         .ThenBy(x => x.Appointment.GetEmployeeData())
                         .ToList();
                }
            }
        }

        public RemindersCollectionData(IUnityContainer container, IEnumerable<ReminderType> subTypes)
        {
            this.container = container;
            this.SubTypes = subTypes;
        }

        public void SetAndSortAppointments(IEnumerable<AppointmentInfo> appointments)
        {
            this.Reminders = appointments != null ? appointments.ToList() : null;
        }

        public void SetAppointmentsWithoutSorting(IEnumerable<AppointmentInfo> appointments)
        {
            // Unlike the property setter, this bypasses sorting and throws on a null argument,
            // since ToList is called on it.
            this.reminders = appointments.ToList();
        }

        public List<string> GetAllNamesFromAppointments()
        {
            List<string> list = new List<string>();
            // Names are sorted with the default string comparer; duplicates are kept and nulls
            // from missing fields come first.
            list.AddRange(reminders.Select(x => x.Appointment.GetEmployeeData()).OrderBy(x => x));
            return list;
        }
    }
}
