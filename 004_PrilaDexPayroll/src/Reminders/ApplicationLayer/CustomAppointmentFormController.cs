/*
 * Extends the scheduler's appointment form controller with typed properties for employee id,
 * employee data, reminder type, reminder state and user id. Each property is stored in the source
 * appointment's custom fields under the public constants, which AppointmentExtensions reads as
 * well. Getters reuse the extension's GetCustomValue, so missing or unreadable values come back as
 * defaults. Setters write straight to SourceAppointment, and enum properties are stored as ints.
 */
using DevExpress.Xpf.Scheduler;
using DevExpress.Xpf.Scheduler.UI;
using DevExpress.XtraScheduler;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.Interfaces;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer
{
    public class CustomAppointmentFormController : AppointmentFormController, ICustomAppointmentFormController
    {
        /// <summary>
        /// These strings are the custom field keys shared with AppointmentExtensions; changing one
        /// changes which stored field both sides read.
        /// </summary>
        public const string ExtFieldEmployeeId = "EmployeeId";
        public const string ExtFieldEmployeeData = "EmployeeData";
        public const string ExtFieldState = "State";
        public const string ExtFieldReminderType = "ReminderType";
        public const string ExtFieldUserId = "UserId";

        public CustomAppointmentFormController(SchedulerControl control, Appointment appointment)
            : base(control, appointment)
        {
        }

        public int EmployeeId
        {
            get { return GetCustomValue<int>(ExtFieldEmployeeId); }
            set { SetCustomValue(ExtFieldEmployeeId, value); }
        }

        public ReminderType ReminderType
        {
            get { return (ReminderType)GetCustomValue<int>(ExtFieldReminderType); }
            // Stored as int so the getter's GetCustomValue<int> unboxes it without failing.
            set { SetCustomValue(ExtFieldReminderType, (int)value); }
        }

        public string EmployeeData
        {
            get { return GetCustomValue<string>(ExtFieldEmployeeData); }
            set { SetCustomValue(ExtFieldEmployeeData, value); }
        }
        public ReminderState State
        {
            get { return (ReminderState)GetCustomValue<int>(ExtFieldState); }
            set { SetCustomValue(ExtFieldState, (int)value); }
        }

        public int UserId
        {
            get { return GetCustomValue<int>(ExtFieldUserId); }
            set { SetCustomValue(ExtFieldUserId, value); }
        }

        private void SetCustomValue(string propertyName, object value)
        {
            // Writes to SourceAppointment, not to EditedAppointmentCopy, so the value lands on the
            // stored appointment.
            SourceAppointment.CustomFields[propertyName] = value;
        }

        private TResult GetCustomValue<TResult>(string propertyName)
        {
            return SourceAppointment.GetCustomValue<TResult>(propertyName);
        }

        public void ApplyCustomChanges()
        {
            // The storage update brackets ApplyChanges so the changes it makes are grouped in one
            // storage update.
            Control.Storage.BeginUpdate();
            ApplyChanges();
            Control.Storage.EndUpdate();
        }

        /// <summary>
        /// Changes both the source appointment and the edited copy to Normal, so the two agree on
        /// type.
        /// </summary>
        public void ChangeAppointmentType()
        {
            ((DevExpress.XtraScheduler.Native.IInternalAppointment)SourceAppointment).SetTypeCore(AppointmentType.Normal);
            ((DevExpress.XtraScheduler.Native.IInternalAppointment)EditedAppointmentCopy).SetTypeCore(AppointmentType.Normal);
        }
    }
}
