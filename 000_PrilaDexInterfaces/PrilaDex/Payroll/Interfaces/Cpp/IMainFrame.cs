namespace PrilaDex.Payroll.Interfaces.Cpp
{
    /// <summary>
    /// The native program's main window.
    /// </summary>
    public interface IMainFrame
    {
        /// <summary>
        /// Shows the wait cursor while a long operation runs.
        /// </summary>
        void StartWaitCursors();

        void StopWaitCursors();
    }
}
