using Microsoft.Practices.Prism.Events;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces.Events
{
    /// <summary>
    /// Raised when the connections to the personal-files server are made or dropped.
    /// </summary>
    public class ConnectionManagerChangedEvent : CompositePresentationEvent<object>
    {
    }
}
