/*
 * Hosts the employee-import wizard and builds its six pages, each a POCO view model. All pages
 * share one IImportFromPayerData instance, and that shared instance carries choices made on one
 * page to the later ones. The payer list and employee list pages also share one payer connection
 * service, so the employee page uses the connection opened while choosing a payer. The window
 * starts with its header and left panel hidden. UpdatePagesVisibility turns them on and shows only
 * the pages named in a List<Type> passed with navigation.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.ViewModels;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.PayerZus.ApplicationLayer.Services;
using System.Collections.ObjectModel;
using PrilaDex.Payroll.PayerZus.Interfaces;
using System.Windows.Controls;
using PrilaDex.Company.Interfaces.Services;
using DevExpress.Mvvm.POCO;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.Payroll.PayerZus.BusinessLayer.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.Helpers;
using PrilaDex.Payroll.PayerZus.ApplicationLayer.Helpers;

namespace PrilaDex.Payroll.PayerZus.ApplicationLayer.ViewModels
{
    public class ImportFromPayerWindowViewModel : WizardViewModel
    {

        /// <summary>
        /// These are kept for Init, which hands dbadmin, companyDataService and licencingManager to
        /// the pages. applicationInfo supplies the window title and helpService the help id.
        /// </summary>
        private readonly ISageMessageBoxService sageMessageBoxService;
        private readonly IApplicationInfo applicationInfo;
        private readonly IHelpOnline helpService;
        private readonly ILicencingManager licencingManager;
        private readonly IDBAdmin dbadmin;
        private readonly ICompanyDataService companyDataService;

        /// <summary>
        /// Class Import Menazer
        /// </summary>
        protected IImportFromPayerZusManager ImportFromPayerZusManager { get; set; }

        /// <summary>
        /// Model of Data
        /// </summary>
        public virtual IImportFromPayerData Model { get; set; }

        /// <summary>
        /// Name product
        /// </summary>
        public override string ProductName
        {
            get
            {
                return ""; // nie dodajemy do tytułu okna, bo zwiększa tylko jego szerokość ze wzgędu na cienie
            }
        }

        /// <summary>
        /// Version product
        /// </summary>
        public override string ProductVersion
        {
            get
            {
                return ""; // nie dodajemy do tytułu okna, bo zwiększa tylko jego szerokość ze wzgędu na cienie
            }
        }

        /// <summary>
        /// Form opened, init forms
        /// </summary>
        /// <param name="sender">Form</param>
        public void UserControlLoaded(object sender)
        {
            // The sender is cast with as, so a sender that is not a UserControl is passed on as
            // null.
            this.helpService.SetHelpID(sender as UserControl, (long)139204);
        }

        /// <summary>
        /// All show pages
        /// </summary>
        protected List<Type> allPages = new List<Type>();

        /// <summary>
        /// Constructor
        /// </summary>
        public ImportFromPayerWindowViewModel(ISageMessageBoxService sageMessageBoxService, 
            IApplicationInfo applicationInfo, 
            IDBAdmin dbadmin, 
            IImportFromPayerZusManager importFromPayerZusManager, 
            ICompanyDataService companyDataService,
            IHelpOnline helpService,
            ILicencingManager licencingManager,
            string kipDbServerName = null) : base(sageMessageBoxService)
        {
            // Every field Init uses is assigned before Init runs at the end of the constructor;
            // moving Init earlier would hand null services to the pages.
            this.sageMessageBoxService = sageMessageBoxService;
            this.applicationInfo = applicationInfo;
            this.dbadmin = dbadmin;
            this.companyDataService = companyDataService;
            ImportFromPayerZusManager = importFromPayerZusManager;
            Model = new ImportFromPayerData();
            // A non-null server name pre-fills the MSSQL connection data; with null the model
            // keeps whatever ImportFromPayerData sets.
            if (kipDbServerName != null)
            {
                Model.MSSQLConnectionData.ServerName = kipDbServerName; 
            }
            this.helpService = helpService;
            this.licencingManager = licencingManager;

            // This list must name the same page types as Pages in Init, because
            // UpdatePagesVisibility toggles only the types listed here.
            allPages.AddRange(new[]
            {
                typeof(ImportFromPayerStartViewModel),
                typeof(ServerMSSQLDataPayerViewModel),
                typeof(ServerAccessDataPayerViewModel),
                typeof(PayerListViewModel),
                typeof(EmployeesListViewModel),
                typeof(ImportFromPayerSummaryViewModel),
            });

            Init();
        }

        /// <summary>
        /// Init pages
        /// </summary>
        protected override void Init()
        {
            Title = applicationInfo.ProductName;
            IsLeftPanelVisible = false;
            IsHeaderVisible = false;
            // One instance is created per Init and handed to both the payer list page and the
            // employee list page.
            var payerConnectionService = new PayerConnectionService();
            // Each page is created through ViewModelSource, so each is a POCO view model, and each
            // gets the same Model. The summary page has Back hidden through an object initializer
            // on the generated instance.
            Pages = new ObservableCollection<WizardPageViewModel>(new WizardPageViewModel[]
            {
                 ViewModelSource.Create(() => new ImportFromPayerStartViewModel(SageMessageBoxService, Model)),
                 ViewModelSource.Create(() => new ServerMSSQLDataPayerViewModel(SageMessageBoxService, dbadmin, Model)),
                 ViewModelSource.Create(() => new ServerAccessDataPayerViewModel(SageMessageBoxService, Model)),
                 ViewModelSource.Create(() => new PayerListViewModel(SageMessageBoxService, Model, payerConnectionService, companyDataService)),
                 ViewModelSource.Create(() => new EmployeesListViewModel(SageMessageBoxService, Model, ImportFromPayerZusManager, payerConnectionService, licencingManager)),
                 ViewModelSource.Create(() => new ImportFromPayerSummaryViewModel(SageMessageBoxService, Model){ BackButtonVisibility = false }),
            });
            base.Init();
        }

        /// <summary>
        /// This method call before page go next or back, and before navigation to the page. It show and hide wizard pages.
        /// Override to do specific actions.
        /// </summary>
        /// <param name="data">Object or null</param>
        /// <param name="show">Action to change page visibility</param>
        protected override void UpdatePagesVisibility(object data, Action<Type, bool> show)
        {
            // The check compares exact types, so null, a subclass of List<Type> or any other
            // collection is ignored and visibility stays unchanged.
            if (data == null || data.GetType() != typeof(List<Type>))
            {
                return;
            }
            IsLeftPanelVisible = true;
            IsHeaderVisible = true;
            // Each known page is shown when the list contains its type and hidden otherwise. For
            // example, a list of the start, MSSQL, payer list, employees and summary types shows
            // those five pages and hides the Access page.
            allPages.ForEach(p => show(p, (data as List<Type>).Contains(p)));
        }
    }
}
