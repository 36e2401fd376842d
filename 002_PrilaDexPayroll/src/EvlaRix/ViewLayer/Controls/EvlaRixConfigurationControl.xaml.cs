/*
 * Hosts the EvlaRix configuration screen as a WPF user control. The parameterized constructor
 * stores the injected services and reads the company data once. It then builds a DevExpress POCO
 * view model from all of them and makes that view model the DataContext. The control's Loaded
 * event and its Dispose are forwarded to that DataContext. The help button works by simulating an
 * F1 keypress.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Styles.Generic.Behaviors;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Payroll.EvlaRix.ViewLayer.Controls
{
    public partial class EvlaRixConfigurationControl : UserControl, IDisposable
    {
        private ICompanyDataService companyDataService;
        private ISettingsSafe iSettingsSafe;
        private IHRsysService iEvlaRixService;
        private IApplicationInfo iApplicationInfo;
        private IHelpOnline iHelpOnline;
        private IKDApplicationInfo kDApplicationInfo;

        private CompanyData CompanyData { get; set; }

        /// <summary>
        /// The parameterless path leaves every service field null and sets no DataContext. With it,
        /// OnControlLoaded forwards nothing and Dispose has nothing to dispose.
        /// </summary>
        public EvlaRixConfigurationControl()
        {
            InitializeComponent();
        }

        public EvlaRixConfigurationControl(IKDApplicationInfo kDApplicationInfo,
            IApplicationInfo iApplicationInfo,
            ICompanyDataService companyDataService,
            ISettingsSafe iSettingsSafe,
            IHRsysService iEvlaRixService,
            IHelpOnline iHelpOnline) : this()
        {
            this.kDApplicationInfo = kDApplicationInfo;
            this.iApplicationInfo = iApplicationInfo;
            this.companyDataService = companyDataService;
            this.iSettingsSafe = iSettingsSafe;
            this.iEvlaRixService = iEvlaRixService;
            this.iHelpOnline = iHelpOnline;

            // Company data is read once, here. The view model receives this snapshot, not the
            // service.
            CompanyData = companyDataService.GetCompanyData();

            // ViewModelSource.Create returns a runtime-generated descendant of
            // EvlaRixConfigurationViewModel, so the type checks in OnControlLoaded and Dispose
            // still match it.
            var viewModel = ViewModelSource.Create(() => new EvlaRixConfigurationViewModel(kDApplicationInfo, 
                                                                                            iApplicationInfo, 
                                                                                            iSettingsSafe, 
                                                                                            iEvlaRixService,
                                                                                            CompanyData,
                                                                                            iHelpOnline));
            // This callback lets the view model show or hide validation errors on this control's
            // visual tree without holding a reference to the control.
            viewModel.ForceShowErrors = show => ValidationHelper.ShowErrors(this, show);
            this.DataContext = viewModel;
        }

        /// <summary>
        /// No help call is made directly; F1 is sent as a keystroke to whatever has focus. SendWait
        /// blocks until the key is processed, and Flush then drains pending Windows messages.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SendKeys.SendWait("{F1}");
            System.Windows.Forms.SendKeys.Flush();
        }

        private void OnControlLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The type pattern makes this a no-op when there is no view model, for example after
            // the parameterless constructor.
            if (this.DataContext is EvlaRixConfigurationViewModel evlaRixConfigurationViewModel)
            {
                evlaRixConfigurationViewModel.OnControlLoaded(sender);
            }
        }

        /// <summary>
        /// The disposedValue guard makes repeated calls harmless. Only the DataContext is disposed;
        /// the injected services are left to their owners.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (this.DataContext is IDisposable context)
                    {
                        context.Dispose();
                    }
                }

                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private bool disposedValue;
    }
}
