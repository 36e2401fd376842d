// Stands in for DevExpress (DevExpress.Xpf.Scheduler.SchedulerControl): a scheduler over its storage.
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduler
{
    public class SchedulerControl : Control
    {
        public SchedulerStorage Storage { get; set; } = new SchedulerStorage();
    }
}
