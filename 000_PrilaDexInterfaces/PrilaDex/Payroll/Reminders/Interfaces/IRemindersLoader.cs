namespace PrilaDex.Payroll.Reminders.Interfaces
{
    /// <summary>
    /// Starts and stops the reminders with the shell's main window.
    /// </summary>
    public interface IRemindersLoader
    {
        /// <summary>
        /// True subscribes the loader to the shell's main-frame events, false unsubscribes it.
        /// </summary>
        void AddServiceToInitialize(bool addService);
    }
}
