using Microsoft.Practices.Prism.Events;
using PrilaDex.Payroll.Notifications.Interfaces;
using PrilaDex.Payroll.Reminders.BusinessLayer.Entities;

namespace PrilaDex.Payroll.Reminders.Interfaces.Events
{
    /// <summary>
    /// A reminder was changed (notice with the stored reminder).
    /// </summary>
    public class ModifyReminderEvent : CompositePresentationEvent<NotificationData<Reminder>>
    {
    }
}
