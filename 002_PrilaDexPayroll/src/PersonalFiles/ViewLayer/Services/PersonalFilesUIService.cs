/*
 * Runs the new-database and repair wizards and the configuration window as dialogs with an empty
 * title. Both wizards share one control, and its view model is read after the dialog closes to
 * decide success. The configuration result is passed back unchanged.
 */
using Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Services
{
    public class PersonalFilesUIService : IPersonalFilesUIService
    {
        private IUnityContainer container;
        private IShellNavigator shellNavigator;


        public PersonalFilesUIService(IUnityContainer container, IShellNavigator shellNavigator)
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
        }

        public bool? ShowNewDatabaseWizard(out string databesaname, out string serwername)
        {
            AddDatabaseControl control = new AddDatabaseControl(this.container);
            bool? bRes = shellNavigator.ShowDialog(control, "", WindowLayoutType.AnyControl);
            AddDatabaseWindowViewModel vm = control.DataContext as AddDatabaseWindowViewModel;
            // Success needs a true or null dialog result and IsOK true on the summary step. For
            // example, null with IsOK true gives true plus both names. False gives false with both
            // outs null.
            if ((bRes == null || bRes.HasValue && bRes.Value == true) && vm.Model.DCompanySummaryModel.IsOK == true)
            {
                serwername = vm.Model.DServerDataModel.ServerName;
                databesaname = vm.Model.DServerDataModel.DatabaseName;
                // A null dialog result counts as success here, so the caller gets true rather than
                // null.
                bRes = bRes == null ? true : bRes;
            }
            else
            {
                // Out parameters must be assigned on every path.
                serwername = null;
                databesaname = null;
                bRes = false;
            }
            return bRes;
        }

        public bool? ShowRepairDatabaseWizard()
        {
            // Passing true builds the repair variant. Success follows the same rule as the
            // new-database wizard, but no names are returned.
            AddDatabaseControl control = new AddDatabaseControl(this.container, true);
            bool? bRes = shellNavigator.ShowDialog(control, "", WindowLayoutType.AnyControl);
            AddDatabaseWindowViewModel vm = control.DataContext as AddDatabaseWindowViewModel;
            if ((bRes == null || bRes.HasValue && bRes.Value == true) && vm.Model.DCompanySummaryModel.IsOK == true)
            {
                bRes = bRes == null ? true : bRes;
            }
            else
            {
                bRes = false;
            }
            return bRes;
        }
        
        public bool? ShowPersonalFilesConfiguration(string companyName, string nip, string url)
        {
            PersonalFilesConfigurationControl control = new PersonalFilesConfigurationControl(this.container, companyName, nip, url);
            // There is no view-model check here, so a null result reaches the caller.
            bool? bRes = shellNavigator.ShowDialog(control, "", WindowLayoutType.FullScreen);          
            return bRes;
        }
    }
}
