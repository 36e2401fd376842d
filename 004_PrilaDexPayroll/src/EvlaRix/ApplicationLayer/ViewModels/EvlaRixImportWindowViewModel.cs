/*
 * Drives the HR-system import window. When the control loads, it checks in the background that the
 * server answers. If the company instance is not yet marked active, it also asks for the
 * instance's creation status, closing the window on failure. Synchronization runs in the
 * background too, refills the displayed item list and reports errors. WaitShow marks work in
 * progress, blocks closing and stops a second synchronization, and message boxes are marshalled to
 * the UI thread through the application dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Interfaces;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.EvlaRix.Interfaces.Exceptions;
using PrilaDex.Payroll.EvlaRix.Interfaces.Enums;
using System.Windows;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.ViewModels
{
    public class EvlaRixImportWindowViewModel : IDisposable
    {
        private readonly IHRsysService iEvlaRixService;
        private readonly IHelpOnline iHelpOnline;
        private readonly IApplicationInfo iApplicationInfo;
        private readonly ISettingsSafe iSettings;
        private readonly IRequestDataRepository requestDataRepository;
        private bool disposedValue;

        /// <summary>
        /// Virtual so the DevExpress POCO view model can raise change notifications for these bound
        /// properties.
        /// </summary>
        public virtual bool? DialogResult { get; set; }
        public virtual bool WaitShow { get; set; }
        public virtual string WaitShowMessage { get; set; }
        public virtual bool CanImport { get; set; }
        public virtual ObservableCollection<IImportFromEvlaRixItemDisplay> ImportedItems { get; set; }

        /// <summary>
        /// Both services are looked up from the DevExpress service container each time they are
        /// read.
        /// </summary>
        protected virtual IMessageBoxService MessageBoxService => this.GetService<IMessageBoxService>();
        public IGridControlSafeUpdateService GridSafeUpdateService => this.GetService<IGridControlSafeUpdateService>();

        public EvlaRixImportWindowViewModel(IHRsysService iEvlaRixService,
            IHelpOnline iHelpOnline,
            IApplicationInfo iApplicationInfo,
            ISettingsSafe iSettings,
            IRequestDataRepository requestDataRepository)
        {
            this.iEvlaRixService = iEvlaRixService;
            this.iHelpOnline = iHelpOnline;
            this.iApplicationInfo = iApplicationInfo;
            this.iSettings = iSettings;
            this.requestDataRepository = requestDataRepository;
        }

        public void SynchronizeButton()
        {
            // The import button is disabled as soon as it is pressed, even when a run is already
            // in progress.
            CanImport = false;

            // Re-entry guard: while a check or a synchronization runs, a second press does
            // nothing.
            if (WaitShow)
            {
                return;
            }

            WaitShow = true;
            WaitShowMessage = "Trwa synchronizacja danych";
            // Read before the synchronization starts, so the informational message depends on the
            // state before this run.
            bool isFirstSynchronize = requestDataRepository.IsFirstInitializationCompleted();

            Task.Run(async () =>
            {
                ICollection<IImportFromEvlaRixItemDisplay> items = await iEvlaRixService.RunSynchronizeAsync();
                // The collection is cleared and refilled between the grid service's BeginUpdate
                // and EndUpdate calls.
                GridSafeUpdateService.BeginUpdate();

                // The first run creates the collection; later runs reuse and clear it, keeping the
                // same instance bound.
                if (ImportedItems != null)
                {
                    ImportedItems.Clear();
                }
                else
                {
                    ImportedItems = new ObservableCollection<IImportFromEvlaRixItemDisplay>();
                }

                foreach (IImportFromEvlaRixItemDisplay item in items)
                {
                    ImportedItems.Add(item);
                }

                GridSafeUpdateService.EndUpdate();
                WaitShow = false;

                if (isFirstSynchronize)
                {
                    ShowInformationMessage("Program zakończył synchronizację danych.\nZa chwilę otrzymasz maila z dalszymi krokami do wykonania.");
                }
            }).ContinueWith(t =>
            {
                // Runs only when the task faulted. The API error text is taken from an
                // APIRequestException found as the first inner exception or one level deeper;
                // otherwise a generic failure message is shown.
                string apiRequestError = string.Empty;

                if (t.Exception.InnerException is APIRequestException)
                {
                    apiRequestError = (t.Exception.InnerException as APIRequestException).APIErrorMessage;
                }
                else if (t.Exception.InnerException.InnerException is APIRequestException)
                {
                    apiRequestError = (t.Exception.InnerException.InnerException as APIRequestException).APIErrorMessage;
                }

                ShowErrorMessage
                (
                    string.IsNullOrEmpty(apiRequestError) ? "Synchronizacja danych nie powiodła się." : apiRequestError
                );

                // Clears the wait state so that, after a failure, the window can be closed and
                // synchronized again.
                WaitShow = false;
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        public void WindowClosing(CancelEventArgs e)
        {
            // Closing is refused while work runs.
            e.Cancel = WaitShow;
        }

        /// <summary>
        /// Has no effect while waiting; otherwise it sets the dialog result to false.
        /// </summary>
        public void CancelWindow()
        {
            if (!WaitShow)
            {
                DialogResult = false;
            }
        }

        public void OnControlLoaded(object sender)
        {
            iHelpOnline.SetHelpID(sender as System.Windows.Controls.UserControl, 139221);
            // Import starts enabled, and the wait state stays on during the availability check, so
            // the button's re-entry guard holds until the check ends.
            CanImport = true;
            WaitShow = true;
            WaitShowMessage = "Sprawdzanie dostępności serwera";

            Task.Run(async () =>
            {
                bool isOk = await iEvlaRixService.IsConnectionServerAvailableAsync();
                // An unreachable server shows the connection error and sets a false dialog result,
                // and the instance check is skipped.
                if (!isOk)
                {
                    ShowErrorMessage(EvlaRixResources.ConnectionError);
                    WaitShow = false;
                    DialogResult = false;

                    return;
                }

                string instanceStatus = iSettings.GetStringData(0, SettingsType.EvlaRixInstanceStatus);
                // string.Compare returns 0 only for equal text, so a missing status also triggers
                // the creation-status query.
                if (string.Compare(instanceStatus, EvlaRixResources.CompanyActive) != 0)
                {
                    ResponseCodeEnum statusCreateInstance = await iEvlaRixService.GetStatusCreateInstanceAsync();
                    // FailedCreated and Created both end the window with an error message. Only OK
                    // saves the active status; any other code falls through to clear the wait
                    // state.
                    if (statusCreateInstance == ResponseCodeEnum.FailedCreated)
                    {
                        ShowErrorMessage(EvlaRixResources.CompanyNotCreatedCorrectly);
                        WaitShow = false;
                        DialogResult = false;
                        return;
                    }

                    if (statusCreateInstance == ResponseCodeEnum.Created || statusCreateInstance == ResponseCodeEnum.Created)
                    {
                        ShowErrorMessage(EvlaRixResources.CompanyStillCreating);
                        WaitShow = false;
                        DialogResult = false;
                        return;
                    }

                    if (statusCreateInstance == ResponseCodeEnum.OK)
                    {
                        iEvlaRixService.SaveInstanceActiveStatus();
                    }
                }

                // Reached on success and for codes not handled above.
                WaitShow = false;
            }).ContinueWith(t =>
            {
                // Same inner-exception search as in SynchronizeButton, but the fallback is the
                // connection error, and the window also gets a false dialog result.
                string apiRequestError = string.Empty;

                if (t.Exception.InnerException is APIRequestException)
                {
                    apiRequestError = (t.Exception.InnerException as APIRequestException).APIErrorMessage;
                }
                else if (t.Exception.InnerException.InnerException is APIRequestException)
                {
                    apiRequestError = (t.Exception.InnerException.InnerException as APIRequestException).APIErrorMessage;
                }

                ShowErrorMessage
                (
                    string.IsNullOrEmpty(apiRequestError) ? EvlaRixResources.ConnectionError : apiRequestError
                );

                WaitShow = false;
                DialogResult = false;
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        private void ShowErrorMessage(string error)
        {
            // Invoke blocks the calling background task until the message box is closed on the UI
            // thread.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {
                MessageBoxService.ShowMessage(error, iApplicationInfo.ProductName, MessageButton.OK, MessageIcon.Error);
            }));            
        }

        private void ShowInformationMessage(string information)
        {
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {
                MessageBoxService.ShowMessage(information,
                         iApplicationInfo.ProductName,
                         MessageButton.OK,
                         MessageIcon.Information);
            }));
        }

        public void CopyToClipboard()
        {
            string text = "Podsumowanie synchronizacji danych.\r\n";

            if (ImportedItems?.Count > 0)
            {                
                // Each item becomes a line such as TypeName: EmployeeName Description, and the
                // lines are joined by CRLF after the heading. With no items, only the heading is
                // copied.
                text += string.Join("\r\n", ImportedItems.Select(item => item.ItemTypeName + ": " + item.EmployeeName + " " + item.Description));
            }

            System.Windows.Clipboard.SetText(text);
        }


        #region IDisposable Support
        /// <summary>
        /// Only sets the disposed flag; repeat calls leave it unchanged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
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
