/*
 * Opens the modal dialog where the user sets parameters for the RCA report used to build the GUS
 * file. It builds a DevExpress POCO view model for the given date, copies the directory, employee
 * ids and footer text into it, wraps it in GUSReportParamControl and shows it through the shell
 * navigator.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.Common.ViewLayer;
using PrilaDex.Payroll.GUS.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.GUS.Interfaces;
using System;
using System.Collections.Generic;
using Unity;

namespace PrilaDex.Payroll.GUS.ViewLayer.Services
{
    public class ReportsGUSUIService : IReportsGUSUIService
    {
        public IUnityContainer container;
        public IShellNavigator shellNavigator;
        public IApplicationInfo appInfo;

        public ReportsGUSUIService(
            IUnityContainer container,
            IShellNavigator shellNavigator,
            IApplicationInfo appInfo)

        {
            this.container = container;
            this.shellNavigator = shellNavigator;
            this.appInfo = appInfo;

        }
        /// <summary>
        ///     Pokazanie paramterów generowania sprawozdania RCA używanego do tworzenia pliku GUS
        /// </summary>
        public bool? ShowGusReportParamsDialog(DateTime date, string repcDirectory, List<int> empListemployeeList, string footerText)

        {

            // ViewModelSource.Create builds a runtime-generated subclass of the view model, so its
            // plain properties raise change notifications for the XAML bindings.
            GUSReportParamViewModel model = ViewModelSource.Create(() => new GUSReportParamViewModel(container, date));

            model.RepixPath = repcDirectory;
            model.EmployeeListId = empListemployeeList;
            model.FooterText = footerText;
            PrilaDex.Payroll.GUS.ViewLayer.Controls.GUSReportParamControl control
              = new PrilaDex.Payroll.GUS.ViewLayer.Controls.GUSReportParamControl(container, model);

            // The window title is the product name and the layout is Wizard; the nullable result
            // from the shell navigator is returned unchanged.
            return shellNavigator.ShowDialog(control, appInfo.ProductName, PrilaDex.App.Interfaces.Enums.WindowLayoutType.Wizard);
        }
    }
}
