/*
 * Hosts the import-from-payer screen. The constructor only stores the services and the optional
 * database server name. The view model is built later, on Loaded, because its message box service
 * is given the owning Window, which Window.GetWindow can only find once the control sits in a
 * window's tree. After building it, the control calls the view model's UserControlLoaded.
 * ControlParams gives the host an empty title and a fixed size.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.Payroll.PayerZus.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.PayerZus.Interfaces;
using PrilaDex.Payroll.ViewLayer.Services;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.POCO;

namespace PrilaDex.Payroll.PayerZus.ViewLayer.Controls
{
    public partial class ImportFromPayerControl : UserControl, IHasControlParams
    {
        protected IApplicationInfo applicationInfo;
        protected IImportFromPayerZusManager ImportFromPayerZusManager { get; set; }
        protected string kipDbServerName;
        protected IDBAdmin dbadmin;
        protected ICompanyDataService companyDataService;
        protected IHelpOnline helpService;
        protected ILicencingManager licencingManager;

        /// <summary>
        /// The parameterless path subscribes to no Loaded handler, so no view model is ever
        /// created.
        /// </summary>
        public ImportFromPayerControl()
        {
            InitializeComponent();
        }
        public ImportFromPayerControl(IApplicationInfo applicationInfo,
            IDBAdmin dbadmin,
            IImportFromPayerZusManager importFromPayerZusManager,
            ICompanyDataService companyDataService,
            IHelpOnline helpService,
            ILicencingManager licencingManager,
            string kipDbServerName = null
            ) : this()
        {

            // The server name defaults to null and reaches the view model unchanged.
            this.kipDbServerName = kipDbServerName;
            this.dbadmin = dbadmin;
            this.applicationInfo = applicationInfo;
            this.companyDataService = companyDataService;
            this.helpService = helpService;
            this.licencingManager = licencingManager;

            this.ImportFromPayerZusManager = importFromPayerZusManager;
            // Every time Loaded fires, a new view model is built and replaces the DataContext.
            this.Loaded += AddCompanyControl_Loaded;
        }

        void AddCompanyControl_Loaded(object sender, RoutedEventArgs e)
        {

            // GetWindow returns null when the control is not hosted in a Window, and that null is
            // passed on to the message box service.
            var window = Window.GetWindow(this);
            this.DataContext = ViewModelSource.Create(() => new ImportFromPayerWindowViewModel(new PayrollWindowMessageBoxService(applicationInfo, window), applicationInfo, dbadmin, ImportFromPayerZusManager, companyDataService, helpService, licencingManager, kipDbServerName));
            // The POCO instance just assigned passes this check, so UserControlLoaded runs on it.
            if (this.DataContext is ImportFromPayerWindowViewModel viewModel)
            {
                viewModel.UserControlLoaded(sender);
            }
        }

        #region IHasControlParams Membres

        public ControlParams ControlParams
        {
            // A new ControlParams is built on every read, with an empty title and a 790 by 530
            // size.
            get { return new ControlParams("", new Size(790, 530)); }
        }

        #endregion
    }
}
