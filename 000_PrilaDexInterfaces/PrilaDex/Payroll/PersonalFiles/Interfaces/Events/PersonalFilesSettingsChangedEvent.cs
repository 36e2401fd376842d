using Microsoft.Practices.Prism.Events;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces.Events
{
    /// <summary>
    /// Raised when the personal-files connection settings change.
    /// </summary>
    public class PersonalFilesSettingsChangedEvent : CompositePresentationEvent<object>
    {
    }
}
