using Microsoft.Practices.Prism.Events;
using PrilaDex.Payroll.Notifications.Interfaces;
using PrilaDex.Payroll.Reminders.BusinessLayer.Entities;

namespace PrilaDex.Payroll.Reminders.Interfaces.Events
{
    /// <summary>
    /// A reminder was added (notice with the stored reminder).
    /// </summary>
    public class AddReminderEvent : CompositePresentationEvent<NotificationData<Reminder>>
    {
    }
}
