using Microsoft.Practices.Prism.Events;
using System.Collections;

namespace PrilaDex.Payroll.Reminders.Interfaces.Events
{
    /// <summary>
    /// Appointments were added to the scheduler's storage.
    /// </summary>
    public class StorageAppointmentsInserted : CompositePresentationEvent<IList>
    {
    }
}
