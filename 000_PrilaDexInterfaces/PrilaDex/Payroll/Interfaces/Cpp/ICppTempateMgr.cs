namespace PrilaDex.Payroll.Interfaces.Cpp
{
    /// <summary>
    /// The native program's template dialogs.
    /// </summary>
    public interface ICppTempateMgr
    {
        /// <summary>
        /// Shows the window choosing a template; its id, 0 when cancelled.
        /// </summary>
        long ShowWindowChoose();
    }
}
