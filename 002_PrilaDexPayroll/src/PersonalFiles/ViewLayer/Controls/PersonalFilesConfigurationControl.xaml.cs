/*
 * Code-behind for a configuration form that takes a company name, an identifier and an address,
 * passes them to a PersonalFilesConfigurationViewModel and lets that view model ask this control
 * to show validation errors. Cancel closes the hosting window, and disposing the control disposes
 * the view model.
 */
using PrilaDex.Common.Styles.Generic.Behaviors;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for PersonalFilesConfigurationControl.xaml
    /// </summary>
    public partial class PersonalFilesConfigurationControl : UserControl, IDisposable
    {
        private IUnityContainer container;

        public PersonalFilesConfigurationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Parameters and the ForceShowErrors callback are set before the view model becomes
        /// DataContext, so bindings see the filled-in values from the start; the callback lets the
        /// view model make ValidationHelper display errors on this control.
        /// </summary>
        public PersonalFilesConfigurationControl(IUnityContainer container, string companyName, string nip, string url) : this()
        {
            this.container = container;
            var viewModel = DevExpress.Mvvm.POCO.
                ViewModelSource.Create<PersonalFilesConfigurationViewModel>(() => new PersonalFilesConfigurationViewModel(container));
            viewModel.SetParameters(companyName, nip, url);
            viewModel.ForceShowErrors = show => ValidationHelper.ShowErrors(this, show);
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Requires the control to be a Window's direct content, since Parent is cast to Window in
        /// order to close it.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            ((Window)this.Parent).Close();
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Disposes DataContext when it implements IDisposable, at most once thanks to
        /// disposedValue.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    var viewmodel = this.DataContext as IDisposable;
                    if (viewmodel != null)
                    {
                        viewmodel.Dispose();
                    }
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
