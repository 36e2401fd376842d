using Microsoft.Practices.Prism.Events;
using PrilaDex.Payroll.Notifications.Interfaces;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces.Events
{
    /// <summary>
    /// Carries a notification that the connection settings were changed (on this or another
    /// terminal).
    /// </summary>
    public class ModifyServiceConnectionDataEvent : CompositePresentationEvent<INotificationData>
    {
    }
}
