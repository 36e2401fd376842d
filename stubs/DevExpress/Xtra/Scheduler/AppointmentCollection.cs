// Stands in for DevExpress (DevExpress.XtraScheduler.AppointmentCollection).
using System.Collections.ObjectModel;

namespace DevExpress.XtraScheduler
{
    public class AppointmentCollection : ObservableCollection<Appointment>
    {
    }
}
