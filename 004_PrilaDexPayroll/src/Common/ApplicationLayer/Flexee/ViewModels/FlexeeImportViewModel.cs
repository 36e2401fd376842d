using System.Windows.Interop;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Flexee.ViewModels
{
    /// <summary>
    /// The import of the payouts Flexee made.
    /// </summary>
    public class FlexeeImportViewModel
    {
        public FlexeeImportViewModel(IEmployeeMgr employeeMgr, IHRMgr hrMgr, IApplicationInfo applicationInfo, IWin32Window win32Window, ICppEmployeeMgr cppEmployeeMgr)
        {
        }

        /// <summary>
        /// Nothing runs in the background, so the window may always close.
        /// </summary>
        public bool CanCloseWindow()
        {
            return true;
        }
    }
}
