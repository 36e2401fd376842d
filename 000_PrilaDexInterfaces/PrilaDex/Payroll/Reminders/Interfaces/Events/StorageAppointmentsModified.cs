using Microsoft.Practices.Prism.Events;
using System.Collections;

namespace PrilaDex.Payroll.Reminders.Interfaces.Events
{
    /// <summary>
    /// Appointments of the scheduler's storage were changed.
    /// </summary>
    public class StorageAppointmentsModified : CompositePresentationEvent<IList>
    {
    }
}
