using System.Windows.Interop;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Flexee.ViewModels
{
    /// <summary>
    /// The export of the employees to Flexee.
    /// </summary>
    public class FlexeeExportViewModel
    {
        public FlexeeExportViewModel(ICppEmployeeMgr cppEmployeeMgr, IHRMgr hrMgr, ICommonLayoutSettingsRepository commonLayoutSettingsRepository, ILoginService loginService,
            ISummary summary, IPeriodMgr periodMgr, IPeriodItem periodItem, IApplicationInfo applicationInfo, IStoredProcedureManager storedProcedureManager,
            KipDictionaryDbStorage dictionaryStorage, IWin32Window win32Window)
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
