using Microsoft.Practices.Prism.Events;
using System.Collections;

namespace PrilaDex.Payroll.Reminders.Interfaces.Events
{
    /// <summary>
    /// Appointments were removed from the scheduler's storage.
    /// </summary>
    public class StorageAppointmentsDeleted : CompositePresentationEvent<IList>
    {
    }
}
