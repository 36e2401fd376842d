using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using PrilaDex.Payroll.Reminders.BusinessLayer;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels
{
    public partial class ReminderAlertControlViewModel
    {
        /// <summary>
        /// Adds the appointments that came due to those the window already shows and groups them
        /// again, over all types and dates, by start time.
        /// </summary>
        private void UpdateAlertDataSource(IEnumerable<Appointment> alerts)
        {
            foreach (Appointment appointment in alerts.Where(x => x != null && !this.appointments.Contains(x)))
            {
                this.appointments.Add(appointment);
            }

            this.FilterDataSource(this.appointments, new ReminderFilters(Enum.GetValues(typeof(ReminderType)).Cast<ReminderType>()));
        }
    }
}
