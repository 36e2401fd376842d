namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// Starts the PPK part when the shell's main window opens.
    /// </summary>
    public interface IPpkLoader
    {
        /// <summary>
        /// True subscribes the loader to the shell's main-frame events, false unsubscribes it.
        /// </summary>
        void AddServiceToInitialize(bool addService);
    }
}
