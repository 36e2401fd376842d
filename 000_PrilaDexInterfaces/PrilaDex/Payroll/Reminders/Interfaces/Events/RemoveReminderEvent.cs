using Microsoft.Practices.Prism.Events;
using PrilaDex.Payroll.Notifications.Interfaces;

namespace PrilaDex.Payroll.Reminders.Interfaces.Events
{
    /// <summary>
    /// A reminder was deleted (the notice only).
    /// </summary>
    public class RemoveReminderEvent : CompositePresentationEvent<INotificationData>
    {
    }
}
