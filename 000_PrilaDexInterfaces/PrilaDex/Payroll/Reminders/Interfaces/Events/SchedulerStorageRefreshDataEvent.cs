using Microsoft.Practices.Prism.Events;

namespace PrilaDex.Payroll.Reminders.Interfaces.Events
{
    /// <summary>
    /// The scheduler's storage was loaded again.
    /// </summary>
    public class SchedulerStorageRefreshDataEvent : CompositePresentationEvent<object>
    {
    }
}
