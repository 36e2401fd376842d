/*
 * Opens the Payer ZUS import wizard as a modal dialog, handing the control the application,
 * database, company, help and licensing services captured at construction. Each call to
 * ShowImportFromPayerZusWizard builds a fresh control that shares the same import manager, and
 * disposing this service disposes that manager.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.PayerZus.Interfaces;
using PrilaDex.Payroll.PayerZus.ViewLayer.Controls;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Windows;

namespace PrilaDex.Payroll.PayerZus.ViewLayer.Services
{
  public class PayerUIService : IPayerUIService, IDisposable
  {
        private IShellNavigator shellNavigator;
        private IApplicationInfo applicationInfo;
        private IDBAdmin dBAdmin;
        private ICompanyDataService companyDataService;
        private IHelpOnline helpService;
        private ILicencingManager licencingManager;

        /// <summary>
        /// Owned by this service: Dispose(true) disposes it, so it must not be disposed elsewhere
        /// while the wizard can still be shown.
        /// </summary>
        protected IImportFromPayerZusManager ImportFromPayerZusManager { get; set; }

        public PayerUIService(IShellNavigator shellNavigator, IApplicationInfo applicationInfo, IDBAdmin dBAdmin,
            IImportFromPayerZusManager importFromPayerZusManager, ICompanyDataService companyDataService, IHelpOnline helpService,
            ILicencingManager licencingManager)
        {
            this.dBAdmin = dBAdmin;
            this.shellNavigator = shellNavigator;
            this.applicationInfo = applicationInfo;
            this.companyDataService = companyDataService;
            this.helpService = helpService;
            this.licencingManager = licencingManager;

            this.ImportFromPayerZusManager = importFromPayerZusManager;
        }

        /// <summary>
        /// A new control is built on every call, so no wizard state carries over between runs; a
        /// null server name is passed through unchanged, and the nullable result of the navigator's
        /// dialog (empty title, workspace-window layout) is returned as is.
        /// </summary>
        public bool? ShowImportFromPayerZusWizard(String kipDbServerName = null)
        {
            var control = new ImportFromPayerControl(this.applicationInfo, this.dBAdmin, this.ImportFromPayerZusManager, this.companyDataService, helpService, licencingManager, kipDbServerName);
            var res = shellNavigator.ShowDialog(control, "", App.Interfaces.Enums.WindowLayoutType.WorkspaceWindow);
            return res;
        }

    #region IDisposable Support
    private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// The disposedValue flag makes repeated calls harmless: a second Dispose skips the
        /// manager, so it is disposed at most once, and only on the disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.ImportFromPayerZusManager.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
