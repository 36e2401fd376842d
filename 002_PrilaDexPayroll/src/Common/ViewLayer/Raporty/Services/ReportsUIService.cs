/*
 * Opens the report parameters dialog. The method resolves the report viewer, employee, HR and
 * report repositories from the container. It builds a DevExpress POCO view model around them and
 * the caller's report id, date, template folder, parameters, action and event data. The view model
 * is then wrapped in RaportBaseControl, which also registers part of it in the container, and
 * shown modally. The dialog result is reduced to a plain bool.
 */
#region Usings
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Raporty.ViewModels;
using PrilaDex.Payroll.Common.BusinessLayer.Raporty;
using PrilaDex.Payroll.Common.Interfaces.Raporty;
using PrilaDex.Payroll.Common.Interfaces.Raporty.MapRap;
using PrilaDex.Payroll.Common.ViewLayer.Raporty.Controls;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Reports.Interfaces;
using PrilaDex.Reports.ReportManager;
using System;
using Unity;
using System.Windows.Forms;
using PrilaDex.Reports;
#endregion Usings

namespace PrilaDex.Payroll.Common.ViewLayer.Raporty.Services
{
    public class ReportsUIService : IReportsUIService
    {
        #region Properties
        public IUnityContainer container;
        public IShellNavigator shellNavigator;
        public IApplicationInfo appInfo;
        #endregion Properties

        #region Constructos
        public ReportsUIService(IUnityContainer container, IShellNavigator shellNavigator, IApplicationInfo appInfo)
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
            this.appInfo = appInfo;
        }
        #endregion Constructos

        /// <summary>
        /// Wyswietla okno dialogowe Dane do raportu
        /// </summary>
        public bool ShowReportParamsDialog(long idRaportu, DateTime date, string katalog_repx, IParmetrsReport parmetrs, EnumRepxActions enumRepxActions, ReportParams eventParams)
        {
            #region Inicjalizacja
            
            // Resolved on each call instead of injected, so every dialog gets whatever
            // registrations the container holds at that moment.
            IReportViewer reportViewer = container.Resolve<IReportViewer>();
            IEmployeeMgr employeeMgr = container.Resolve<IEmployeeMgr>();
            IRaportyRepository raportyRepository = container.Resolve<IRaportyRepository>();
            IHRMgr hrMgr = container.Resolve<IHRMgr>();
            IMapRapRepository mapRapRepository = container.Resolve<IMapRapRepository>();
            // ViewModelSource.Create builds a runtime-generated subclass of the view model that
            // adds DevExpress change notification and commands, which is why the lambda is used
            // instead of calling new directly.
            var viewModel = ViewModelSource.Create(() => new RaportControlViewModel(reportViewer,idRaportu, katalog_repx, date, parmetrs, enumRepxActions, employeeMgr, raportyRepository, container, mapRapRepository, hrMgr, eventParams ));

            #endregion Inicjalizacja

            var view = new RaportBaseControl(viewModel, container);

            // The window title is read from RaportName after construction, so it reflects whatever
            // the view model set while initialising.
            bool? result = shellNavigator.ShowDialog(view, viewModel.RaportName, App.Interfaces.Enums.WindowLayoutType.Small);

            // A null result, meaning the dialog closed without a set result, is treated the same
            // as false.
            return result == null ? false : (bool)result;
        }
    }
}
