// Stands in for DevExpress (DevExpress.Xpf.Scheduler.SchedulerStorage): holds the appointments; ReminderAlert
// is raised for reminders that came due.
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduler
{
    public class SchedulerStorage
    {
        public AppointmentStorage AppointmentStorage { get; } = new AppointmentStorage();

        public event ReminderEventHandler ReminderAlert;

        public Appointment CreateAppointment(AppointmentType type) => new Appointment(type);

        /// <summary>Changes are applied at once here, so there is nothing to hold back.</summary>
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }
    }
}
