// Stands in for DevExpress (DevExpress.XtraScheduler.Native.IInternalAppointment).
namespace DevExpress.XtraScheduler.Native
{
    public interface IInternalAppointment
    {
        /// <summary>Sets the appointment's type without the checks of a normal change.</summary>
        void SetTypeCore(AppointmentType type);
    }
}
