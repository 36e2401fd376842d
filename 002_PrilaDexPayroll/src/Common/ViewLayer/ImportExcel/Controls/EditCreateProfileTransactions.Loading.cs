/*
 * Binds the wizard to a profile editor view model when the control loads. It also provides the
 * close path that raises Closed and then closes the hosting window.
 */
namespace PrilaDex.Payroll.Common.ViewLayer.ImportExcel.Controls
{
    using System;
    using System.Windows;
    using PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel.ViewModels;
    using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
    using Unity;

    public partial class EditCreateProfileTransactions
    {
        /// <summary>
        /// Binds the profile's editor to the wizard once loaded; saving raises Closed and closes
        /// the window.
        /// </summary>
        private void EditCreateProfileTransactions_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribed at once, because WPF raises Loaded again each time the control
            // re-enters the visual tree, and that would build another view model.
            this.Loaded -= this.EditCreateProfileTransactions_Loaded;
            // Reads container and Profile as they are at load time, so Profile must be set before
            // the control loads.
            this.wizardControl.DataContext = DevExpress.Mvvm.POCO.ViewModelSource.Create(() => new EditCreateProfileViewModel(this.container.Resolve<IImportExcelRepository>(), this.Profile, this.OnClosed));
        }

        private void OnClosed(object sender, EventArgs e)
        {
            this.Closed?.Invoke(this, e);
            // GetWindow returns null when the control is not hosted in a window; in that case only
            // Closed is raised.
            Window.GetWindow(this)?.Close();
        }
    }
}
