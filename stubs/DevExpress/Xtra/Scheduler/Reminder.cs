// Stands in for DevExpress (DevExpress.XtraScheduler.Reminder): an alert some time before an appointment starts.
using System;

namespace DevExpress.XtraScheduler
{
    public class Reminder
    {
        private TimeSpan timeBeforeStart = TimeSpan.FromMinutes(15);
        private DateTime? alertTime;

        public Reminder(Appointment appointment)
        {
            Appointment = appointment;
        }

        public Appointment Appointment { get; }

        /// <summary>Setting it moves the alert to that long before the start again.</summary>
        public TimeSpan TimeBeforeStart
        {
            get => timeBeforeStart;
            set
            {
                timeBeforeStart = value;
                alertTime = null;
            }
        }

        /// <summary>When the alert is due: TimeBeforeStart before the start, unless set (snoozed).</summary>
        public DateTime AlertTime
        {
            get => alertTime ?? Appointment.Start - TimeBeforeStart;
            set => alertTime = value;
        }

        /// <summary>The alert time at which the storage last raised this reminder.</summary>
        internal DateTime? RaisedAt { get; set; }

        /// <summary>Stops the alert; it is removed from its appointment.</summary>
        public void Dismiss()
        {
            Appointment?.Reminders.Remove(this);
            Appointment?.ReportChange();
        }

        /// <summary>Postpones the alert to <paramref name="now"/> + <paramref name="snoozeTime"/>.</summary>
        public void Snooze(DateTime now, TimeSpan snoozeTime)
        {
            AlertTime = now + snoozeTime;
            Appointment?.ReportChange();
        }

        /// <summary>The same alert for another appointment.</summary>
        internal Reminder CopyFor(Appointment appointment)
        {
            return new Reminder(appointment) { timeBeforeStart = timeBeforeStart, alertTime = alertTime };
        }
    }
}
