// Stands in for DevExpress (DevExpress.XtraScheduler.ReminderAlertNotification): a reminder that came due.
namespace DevExpress.XtraScheduler
{
    public class ReminderAlertNotification
    {
        public ReminderAlertNotification(Reminder reminder, Appointment actualAppointment)
        {
            Reminder = reminder;
            ActualAppointment = actualAppointment;
        }

        public Reminder Reminder { get; }

        /// <summary>The appointment the alert is for (the occurrence for a recurring one).</summary>
        public Appointment ActualAppointment { get; }

        public bool Handled { get; set; }
    }
}
