// Stands in for DevExpress (DevExpress.Xpf.Scheduler.AppointmentStorage): the scheduler's appointments.
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduler
{
    public class AppointmentStorage
    {
        public AppointmentCollection Items { get; } = new AppointmentCollection();
    }
}
