namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// Starts the e-ZLA part when the shell's main window opens.
    /// </summary>
    public interface IEzlaLoader
    {
        /// <summary>
        /// True subscribes the loader to the shell's main-frame events, false unsubscribes it.
        /// </summary>
        void AddServiceToInitialize(bool addService);
    }
}
