/*
 * Reads and writes reminder metadata kept in a scheduler appointment's custom fields, keyed by the
 * field-name constants of CustomAppointmentFormController. Every typed getter here goes through
 * GetCustomValue, which gives the type's default for a null or disposed appointment, a null field
 * or any exception. SetReminderState writes the state the same way but swallows failures.
 * ChangeAppointmentType changes the appointment's type through the scheduler's internal
 * appointment interface.
 */
using PrilaDex.Payroll.Reminders.BusinessLayer;
using DevExpress.XtraScheduler;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer
{
    public static class AppointmentExtensions
    {
        internal static TResult GetCustomValue<TResult>(this Appointment apt, string propertyName)
        {
            try
            {
                // A disposed appointment is treated like a null one and yields default, so callers
                // need no disposal check.
                if (apt != null && apt.IsDisposed == false)
                {
                    var value = apt.CustomFields[propertyName];
                    if (value == null)
                    {
                        var result = default(TResult);
                        return result;
                    }
                    else
                    {
                        // This unboxes the stored object, so a value of another boxed type, such
                        // as a long stored under an int field, throws and ends in the catch below.
                        return (TResult)value;
                    }
                }
                return default(TResult);
            }
            catch
            {
                // Any failure, including a bad cast or a missing field, becomes default, for
                // example 0 for an int field or null for a string.
                return default(TResult);
            }
        }

        public static string GetEmployeeData(this Appointment appointment)
        {
            return appointment.GetCustomValue<string>(CustomAppointmentFormController.ExtFieldEmployeeData);
        }

        public static int GetEmployeeId(this Appointment appointment)
        {
            return appointment.GetCustomValue<int>(CustomAppointmentFormController.ExtFieldEmployeeId);
        }
        public static ReminderType GetReminderType(this Appointment appointment)
        {
            // A missing or unreadable field gives 0, so the result is (ReminderType)0.
            return
                (ReminderType)appointment.GetCustomValue<int>(CustomAppointmentFormController.ExtFieldReminderType);
        }

        public static int GetUserId(this Appointment appointment)
        {
            return appointment.GetCustomValue<int>(CustomAppointmentFormController.ExtFieldUserId);
        }

        public static ReminderState GetReminderState(this Appointment appointment)
        {
            return
                (ReminderState)appointment.GetCustomValue<int>(CustomAppointmentFormController.ExtFieldState);
        }

        public static void SetReminderState(this Appointment appointment, ReminderState reminderState)
        {
            try
            {
                if (appointment != null && appointment.IsDisposed == false)
                {
                    // Stores the enum boxed as ReminderState, while the controller's State setter
                    // stores an int.
                    appointment.CustomFields[CustomAppointmentFormController.ExtFieldState] = reminderState;
                }
            }
            catch { }
        }
        public static void ChangeAppointmentType(this Appointment appointment, AppointmentType appointmentType)
        {
            ((DevExpress.XtraScheduler.Native.IInternalAppointment)appointment).SetTypeCore(appointmentType);
        }
    }
}
