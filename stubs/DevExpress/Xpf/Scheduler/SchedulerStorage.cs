// Stands in for DevExpress (DevExpress.Xpf.Scheduler.SchedulerStorage): holds the appointments and raises
// ReminderAlert for reminders that came due.
using System;
using System.Linq;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduler
{
    public class SchedulerStorage
    {
        private int _updateLock;

        public AppointmentStorage AppointmentStorage { get; } = new AppointmentStorage();

        public event ReminderEventHandler ReminderAlert;

        public Appointment CreateAppointment(AppointmentType type) => new Appointment(type);

        public void BeginUpdate() => _updateLock++;

        public void EndUpdate() => _updateLock--;

        /// <summary>
        /// Raises <see cref="ReminderAlert"/> once for every reminder whose alert time (its own, or the
        /// appointment's start less the time before start) is at or before <paramref name="now"/>.
        /// </summary>
        public void CheckReminders(DateTime now)
        {
            var due = AppointmentStorage.Items
                .SelectMany(a => a.Reminders.Select(r => new { Appointment = a, Reminder = r }))
                .Where(x => (x.Reminder.AlertTime != default(DateTime) ? x.Reminder.AlertTime : x.Appointment.Start - x.Reminder.TimeBeforeStart) <= now)
                .Select(x => new ReminderAlertNotification(x.Reminder, x.Appointment))
                .ToList();
            if (due.Count > 0)
                ReminderAlert?.Invoke(this, new ReminderEventArgs(due));
        }
    }
}
