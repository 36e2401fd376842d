namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// Starts and stops the HR system link with the shell's main window.
    /// </summary>
    public interface IHRsysLoader
    {
        /// <summary>
        /// True subscribes the loader to the shell's main-frame events, false unsubscribes it.
        /// </summary>
        void AddServiceToInitialize(bool addService);
    }
}
