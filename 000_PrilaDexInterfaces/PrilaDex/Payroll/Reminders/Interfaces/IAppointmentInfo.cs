using DevExpress.XtraScheduler;

namespace PrilaDex.Payroll.Reminders.Interfaces
{
    /// <summary>
    /// A listed reminder: its appointment and the controller of its reminder values.
    /// </summary>
    public interface IAppointmentInfo
    {
        Appointment Appointment { get; }

        ICustomAppointmentFormController Controller { get; }
    }
}
