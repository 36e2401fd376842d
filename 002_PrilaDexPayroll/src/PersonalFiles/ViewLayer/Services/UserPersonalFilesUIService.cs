/*
 * Opens the change-password screen for the current user. It wraps a POCO view model, created with
 * the injected container, in a ChangePasswordControl and hands the control to the shell navigator
 * with a simple window layout.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls;
using Unity;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Services
{
    public class UserPersonalFilesUIService : IUserPersonalFilesUIService
    {
        private IUnityContainer container;
        private IShellNavigator shellNavigator;

        public UserPersonalFilesUIService(IUnityContainer Container, IShellNavigator ShellNavigator)
        {
            container = Container;
            shellNavigator = ShellNavigator;
        }

        public void ShowChangePasswordForCurrentUser()
        {
            ChangePasswordControl c = new ChangePasswordControl(ViewModelSource.Create(() => new ChangePasswordControlViewModel(container)));
            // The control closes its own parent window on save or cancel.
            shellNavigator.ShowDialog(c, "Zmiana hasła", WindowLayoutType.Simple);
        }
    }
}
