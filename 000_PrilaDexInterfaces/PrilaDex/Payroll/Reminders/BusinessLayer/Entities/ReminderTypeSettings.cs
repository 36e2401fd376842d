namespace PrilaDex.Payroll.Reminders.BusinessLayer.Entities
{
    /// <summary>
    /// The stored settings record of a reminder type.
    /// </summary>
    public class ReminderTypeSettings
    {
        public ReminderSettings Settings { get; set; }
    }
}
