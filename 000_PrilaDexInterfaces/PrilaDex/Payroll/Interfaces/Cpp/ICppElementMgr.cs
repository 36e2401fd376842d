using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Interfaces.Cpp
{
    /// <summary>
    /// The native program's HR element dialogs.
    /// </summary>
    public interface ICppElementMgr
    {
        /// <summary>
        /// Shows the window choosing an HR element (and attribute); null when cancelled.
        /// </summary>
        IPairElment ShowWindowChoose(int elementClass, int mode, bool multiSelect = false);
    }
}
