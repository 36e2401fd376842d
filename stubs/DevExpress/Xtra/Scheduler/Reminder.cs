// Stands in for DevExpress (DevExpress.XtraScheduler.Reminder): an alert some time before an appointment starts.
using System;

namespace DevExpress.XtraScheduler
{
    public class Reminder
    {
        public Reminder(Appointment appointment)
        {
            Appointment = appointment;
        }

        public Appointment Appointment { get; }

        public TimeSpan TimeBeforeStart { get; set; } = TimeSpan.FromMinutes(15);

        /// <summary>When the alert is due.</summary>
        public DateTime AlertTime { get; set; }

        /// <summary>Stops the alert; it is removed from its appointment.</summary>
        public void Dismiss()
        {
            Appointment?.Reminders.Remove(this);
        }

        /// <summary>Postpones the alert to <paramref name="now"/> + <paramref name="snoozeTime"/>.</summary>
        public void Snooze(DateTime now, TimeSpan snoozeTime)
        {
            AlertTime = now + snoozeTime;
        }
    }
}
