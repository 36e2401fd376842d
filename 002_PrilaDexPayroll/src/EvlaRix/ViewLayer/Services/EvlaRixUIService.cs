/*
 * Opens the EvlaRix import and configuration dialogs modally through the shell navigator. Each
 * dialog is guarded by a shared synchronization lock, so it cannot open while that lock is held
 * elsewhere. Each public method first acquires the lock with retries, then builds the control and
 * its view model from the injected services, then shows it. Failures are reported in a message box
 * instead of being thrown, and the finally block calls ReleaseSynchronizationLock on every path.
 * The lock must be taken before the control is built, so no view model is created when acquisition
 * fails.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Interfaces;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.EvlaRix.Interfaces.Exceptions;
using PrilaDex.Payroll.EvlaRix.ViewLayer.Controls;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.EvlaRix;
using System;
using System.Threading;
using Unity;

namespace PrilaDex.Payroll.EvlaRix.ViewLayer.Services
{
    public class EvlaRixUIService : IHRsysUIService
    {
        protected IUnityContainer container;
        protected IShellNavigator shellNavigator;
        protected ISynchronizationLockService iSynchronizationLockService;
        protected IHRsysService iEvlaRixService;
        protected IHelpOnline iHelpOnline;

        protected IApplicationInfo iApplicationInfo;
        protected ICompanyDataService companyDataService;
        protected ISettingsSafe iSettingsSafe;

        protected IRequestDataRepository iRequestDataRepository;

        protected IKDApplicationInfo kDApplicationInfo;

        protected ISynchronizationItemSummaryRepository synchronizationItemSummary;

        public EvlaRixUIService(IUnityContainer container,
            IShellNavigator shellNavigator,
            ISynchronizationLockService iSynchronizationLockService,
            IHRsysService iEvlaRixService,
            IHelpOnline iHelpOnline,
            IKDApplicationInfo kDApplicationInfo,
            IApplicationInfo iApplicationInfo,
            ICompanyDataService companyDataService,
            ISettingsSafe iSettingsSafe,
            IRequestDataRepository iRequestDataRepository,
            ISynchronizationItemSummaryRepository synchronizationItemSummary)
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
            this.iSynchronizationLockService = iSynchronizationLockService;
            this.iEvlaRixService = iEvlaRixService;
            this.iHelpOnline = iHelpOnline;
            this.kDApplicationInfo = kDApplicationInfo;
            this.iApplicationInfo = iApplicationInfo;
            this.companyDataService = companyDataService;
            this.iSettingsSafe = iSettingsSafe;
            this.iRequestDataRepository = iRequestDataRepository;
            this.synchronizationItemSummary = synchronizationItemSummary;
        }

        /// <summary>
        /// The return value is always true, whether the window opened, the lock was busy, or
        /// construction threw. ShowDialog blocks until the window closes, so the lock stays held
        /// for as long as the window is open.
        /// </summary>
        public bool OpenEvlaRixImportWindow()
        {
            try
            {
                SetSynchronizationLock();

                // The POCO view model is handed to the control, which uses it as its DataContext.
                var ctrl = new EvlaRixImportWindowControl(ViewModelSource.Create(() => new EvlaRixImportWindowViewModel(iEvlaRixService, iHelpOnline, iApplicationInfo, iSettingsSafe, iRequestDataRepository)));
                shellNavigator.ShowDialog(ctrl);
            }
            catch (SynchronizationException)
            {
                var service = new SageMessageBoxServiceBase();
                service.ShowError("Program nie może uruchomić okna importu,\nponieważ inny użytkownik uruchomił tę opcję.");
            }
            catch (Exception ex) {
                var service = new SageMessageBoxServiceBase();
                service.ShowError("Błąd: " + ex.Message.ToString());
            }
            finally
            {
                ReleaseSynchronizationLock();
            }
            return true;
        }

        /// <summary>
        /// Returns the dialog's result. A null result counts as false, and false is also returned
        /// when the lock cannot be taken or an exception occurs.
        /// </summary>
        public bool ShowEvlaRixConfiguration()
        {
            var result = false;
            try
            {
                SetSynchronizationLock();

                var ctrl = new EvlaRixConfigurationControl(kDApplicationInfo, iApplicationInfo, companyDataService, iSettingsSafe, iEvlaRixService, iHelpOnline);

                // The dialog opens with an empty title and the centered edit-details layout.
                result = shellNavigator.ShowDialog(ctrl, "", WindowLayoutType.EditDetailsCentered) ?? false;
            }
            catch (SynchronizationException)
            {
                var service = new SageMessageBoxServiceBase();
                service.ShowError("Program nie może uruchomić okna konfiguracji,\nponieważ inny użytkownik uruchomił tę opcję.");
            }
            catch (Exception ex) {
                var service = new SageMessageBoxServiceBase();
                service.ShowError("Błąd: " + ex.Message.ToString());
            }
            finally { ReleaseSynchronizationLock(); }
            return result;
        }

        /// <summary>
        /// Retries with 50 ms pauses. The post-increment compares the value before the increment:
        /// after failed attempts one through five the counter values seen are 0 to 4, and the sixth
        /// failure sees 5 and throws. That is six LockSynchronization calls and about 300 ms of
        /// sleeping.
        /// </summary>
        private void SetSynchronizationLock() {
            var counter = 0;

            while (!iSynchronizationLockService.LockSynchronization())
            {
                Thread.Sleep(50);
                if (counter++ >= 5)
                {
                    throw new SynchronizationException();
                }
            }
        }

        /// <summary>
        /// The finally blocks of both dialog methods reach this call, so it runs on every path,
        /// including after a failed acquisition.
        /// </summary>
        private void ReleaseSynchronizationLock() {
            iSynchronizationLockService.UnLockSynchronization();
        }
    }
}
