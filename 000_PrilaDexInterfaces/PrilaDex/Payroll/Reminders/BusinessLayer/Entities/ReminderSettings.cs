namespace PrilaDex.Payroll.Reminders.BusinessLayer.Entities
{
    /// <summary>
    /// The settings of one reminder type; a new one holds the defaults.
    /// </summary>
    public class ReminderSettings
    {
    }
}
