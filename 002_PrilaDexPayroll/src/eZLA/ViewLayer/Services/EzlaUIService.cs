/*
 * Opens the windows used when handling e-zwolnienia, all through the shell navigator. The import
 * window is guarded by IImportLockService: SetOpenImportWindowLock takes the lock and
 * ReleaseOpenImportWindowLock releases it. The data preview loads an event's source data from
 * IEzlaService before showing it, and the password dialog, which lists reports with wrong
 * passwords, is shown on the UI thread.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.eZLA.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.eZLA.ViewLayer.Controls;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace PrilaDex.Payroll.eZLA.ViewLayer.Services
{
    /// <summary>
    ///     Obsługa pokazywania okien związanych z e-zwolnieniami
    /// </summary>
    public class EzlaUIService : IEzlaUIService
    {
        #region zmienne

        protected IImportLockService importLockService;
        protected IEzlaService iEzlaService;
        protected IShellNavigator shellNavigator;
        protected IApplicationInfo applicationInfo;
        protected IHelpOnline HelpOnline;

        #endregion

        #region konstruktor
        public EzlaUIService(IImportLockService importLockService,
            IEzlaService iEzlaService,
            IShellNavigator shellNavigator,
            IApplicationInfo applicationInfo,
            IHelpOnline HelpOnline)
        {
            this.importLockService = importLockService;
            this.iEzlaService = iEzlaService;
            this.shellNavigator = shellNavigator;
            this.applicationInfo = applicationInfo;
            this.HelpOnline = HelpOnline;
        }
        #endregion

        #region metody
        /// <summary>
        ///     Sprawdzenie czy okno importu do programu e-zwolnienia otwarte
        /// </summary>
        /// <returns>True jeżeli nie otwarte i można otworzyć okno</returns>
        public bool SetOpenImportWindowLock()
        {
            bool result = true;
            int counter = 0;
            // The check reads the counter before incrementing it. The sixth failed LockImport call
            // (counter 5) therefore ends the loop, after six 50 ms sleeps, about 300 ms in all.
            while (!importLockService.LockImport())
            {
                Thread.Sleep(50);
                if (counter++ >= 5)
                {
                    result = false;
                    SageMessageBoxServiceBase msgBox = new SageMessageBoxServiceBase();
                    // When retries run out, the user sees an error saying another user has this
                    // option open, and false is returned.
                    msgBox.ShowError("Program nie może uruchomić okna importu e-zwolnień,\nponieważ inny użytkownik uruchomił tę opcję.");
                    break;
                }
            }
            return result;
        }
        /// <summary>
        ///     Zdjęcie blokady wskazującej na otwarcie okna importu 
        /// </summary>
        public void ReleaseOpenImportWindowLock()
        {
            // Releases, through the same lock service, the lock taken by SetOpenImportWindowLock.
            importLockService.UnLockImport();
        }
        /// <summary>
        ///     Pokazywanie okna z danymi źródłowymi e-zwolnienia
        /// </summary>
        public bool ShowEzlaDataViewDialog(long eventId)
        {
            bool result = false;
            // An id of 0 returns false at once, with no message.
            if (eventId != 0)
            {
                IEzlaOriginalData data = iEzlaService.GetEzlaOriginalDataForEvent(eventId);

                if (data != null)
                {
                    EzlaDataPreviewControl control = new EzlaDataPreviewControl(ViewModelSource.Create(
                        () => new EzlaDataPreviewViewModel(iEzlaService) { EzlaOriginalData = data }
                    ));

                    // Only an explicit true from the dialog makes the method return true; a null
                    // dialog result counts as false.
                    bool? dialogResult = shellNavigator.ShowDialog(control, "Dane źródłowe e-zwolnienia",
                        WindowLayoutType.Both);
                    result = dialogResult.HasValue && dialogResult.Value;
                }
                else
                {
                    // Missing source data is reported to the user, and the method returns false.
                    SageMessageBoxServiceBase msgBox = new SageMessageBoxServiceBase();
                    msgBox.ShowError("Brak danych źródłowych e-zwolnienia.");
                }
            }
            return result;
        }
        /// <summary>
        ///     Pokazywanie okna z listą raportów z błędnymi hasłami
        /// </summary>
        public bool? ShowEzlaPasswordDialog(List<IZusReportPassword> reportsNotExtracted)
        {
            bool? result = false;
            // Dispatcher.Invoke runs the block synchronously on the UI thread, so the method can
            // be called from a worker thread and result is set before it is returned.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => 
            {
                EzlaPasswordControl control = new EzlaPasswordControl(ViewModelSource.Create(
                        () => new EzlaPasswordDialogViewModel(reportsNotExtracted, HelpOnline)
                    ));
                // If the dialog returns null, that null replaces the initial false and is what the
                // method returns.
                result =  shellNavigator.ShowDialog(control, "Lista raportów z błędnymi hasłami",
                    WindowLayoutType.Both);
            }));
            
            return result;
        }

        #endregion
    }
}
