/*
 * Code-behind for a user's personal files view, whose UserPersonalFilesControlViewModel is built
 * from the container and set as DataContext. Loading the control notifies the view model, and
 * closing or disposing it disposes that view model.
 */
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;

using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for UserPersonalFilesControl.xaml
    /// </summary>
    public partial class UserPersonalFilesControl : UserControl, IDisposable
    {
        private IUnityContainer container;

        public UserPersonalFilesControl()
        {
            InitializeComponent();
        }

        
        /// <summary>
        /// The container is kept in a field and captured by the factory lambda, which
        /// ViewModelSource calls to create the view model proxy.
        /// </summary>
        public UserPersonalFilesControl(IUnityContainer container) : this()
        {
            this.container = container;
            this.DataContext = DevExpress.Mvvm.POCO.
                ViewModelSource.Create<UserPersonalFilesControlViewModel>(() => new UserPersonalFilesControlViewModel(this.container));
        }


        /// <summary>
        /// Forwards only the load notification; no window key events are subscribed here. The type
        /// check makes this a no-op when the parameterless constructor left DataContext empty.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext is UserPersonalFilesControlViewModel)
            {
                (this.DataContext as UserPersonalFilesControlViewModel).UserControlLoaded(sender);
            }

            
        }
        /// <summary>
        /// Called by the hosting window on close; it has the same effect as Dispose().
        /// </summary>
        public void OnCloseWindow()
        {
            Dispose(true);
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Disposes DataContext when it implements IDisposable; the flag makes a second call do
        /// nothing.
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
