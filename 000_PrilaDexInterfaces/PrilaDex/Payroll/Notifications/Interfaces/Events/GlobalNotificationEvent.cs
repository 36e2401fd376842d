using Microsoft.Practices.Prism.Events;

namespace PrilaDex.Payroll.Notifications.Interfaces.Events
{
    /// <summary>
    /// Carries a change notification to every terminal.
    /// </summary>
    public class GlobalNotificationEvent : CompositePresentationEvent<INotificationData>
    {
    }
}
