/*
 * Opens the new-employee wizard's dialogs. Three methods build a control and show it modally
 * through the shell navigator, with the product name as the title, and return the dialog result.
 * Three others resolve ICppHrValue from the container and open an HR value dialog for an employee
 * id. All dependencies come through the constructor and are kept in fields.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard;
using PrilaDex.Payroll.Common.ViewLayer.NewEmployeeWizard.WizardControlAndPages;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces.Services;
using System.Windows.Interop;
using Unity;

namespace PrilaDex.Payroll.Common.ViewLayer.NewEmployeeWizard {
    public class NewEmployeeWizardUIService : INewEmployeeWizardUIService {
        IUnityContainer container;
        IShellNavigator shellNavigator;
        IApplicationInfo appInfo;
        ISettingsSafe settings;
        ILoginService loginService;
        IWin32Window ownerWindow;

        public NewEmployeeWizardUIService(IUnityContainer container, IShellNavigator shellNavigator, IApplicationInfo appInfo, ISettingsSafe settings, ILoginService loginService, IWin32Window ownerWindow) {
            this.container = container;
            this.shellNavigator = shellNavigator;
            this.appInfo = appInfo;
            this.settings = settings;
            this.loginService = loginService;
            this.ownerWindow = ownerWindow;
        }

        public bool? ShowSendDocumentsToEmployeeWindow(string email) {
            var userControl = new FilesToSendSelectionControl(email, settings, loginService, appInfo, ownerWindow);

            // With no navigator the result is null rather than an exception. With no appInfo the
            // title is null.
            var result = shellNavigator?.ShowDialog(userControl, appInfo?.ProductName, WindowLayoutType.Default);
            return result;
        }
        public bool? ShowInfoMessage(string info, string question) {
            var userControl = new InfoMessageControl(info, question);

            // ForceSizeToContent lets the window size itself to the message and question.
            var result = shellNavigator?.ShowDialog(userControl, appInfo?.ProductName, WindowLayoutType.ForceSizeToContent);
            return result;
        }

        public bool? ShowPrintDocumentsForEmployeeWindow() {
            // The print variant uses a constructor that takes no email, settings or login service.
            var userControl = new FilesToSendSelectionControl(printDocument: true, appInfo, ownerWindow);

            var result = shellNavigator?.ShowDialog(userControl, appInfo?.ProductName, WindowLayoutType.Default);
            return result;
        }

        public void ShowEditPersonalData(int empId) {
            // The service is resolved again on each call, not cached.
            var cppHrValue = container.Resolve<ICppHrValue>();
            // This opens the same dialog as ShowEditHrData, but with the fixed value 7001 instead
            // of one given by the caller.
            cppHrValue.ShowHrValueDialog(empId, 7001L);
        }

        public void ShowEditHrData(int empId, int idZest) {
            var cppHrValue = container.Resolve<ICppHrValue>();
            cppHrValue.ShowHrValueDialog(empId, idZest);
        }

        public void ShowEditHrDataElem(int empId, int idElem) {
            var cppHrValue = container.Resolve<ICppHrValue>();
            // This uses the element-based dialog method rather than ShowHrValueDialog.
            cppHrValue.ShowHrValueDialogElem(empId, idElem);
        }
    }
}
