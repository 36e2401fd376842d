// Stands in for DevExpress (DevExpress.XtraScheduler.ReminderCollection).
using System.Collections.ObjectModel;

namespace DevExpress.XtraScheduler
{
    public class ReminderCollection : Collection<Reminder>
    {
    }
}
