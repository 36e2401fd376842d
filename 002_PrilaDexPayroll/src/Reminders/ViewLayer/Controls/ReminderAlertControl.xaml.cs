/*
 * Code-behind for a reminder alert control. It takes a Unity container and a
 * ReminderAlertControlViewModel as its DataContext. When the window closes or the control is
 * disposed, it disposes that DataContext if the object implements IDisposable.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Core;
using PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.Reminders.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Unity;

namespace PrilaDex.Payroll.Reminders.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for ReminderAlertControl.xaml
    /// </summary>
    public partial class ReminderAlertControl : UserControl, IDisposable
    {
        private IUnityContainer container;

        public ReminderAlertControl() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overload resolution picks this constructor when the argument is statically typed as
        /// ReminderAlertControlViewModel.
        /// </summary>
        public ReminderAlertControl(IUnityContainer container, ReminderAlertControlViewModel dataContext) : this()
        {
            this.container = container;
            this.DataContext = dataContext;
        }

        public ReminderAlertControl(IUnityContainer container, object dataContext) : this()
        {
            this.container = container;

            // An argument of any other type leaves DataContext not set locally.
            if(dataContext is ReminderAlertControlViewModel)
            {
                var data = dataContext as ReminderAlertControlViewModel;
                this.DataContext = data;
            }
        }

        public void OnCloseWindow()
        {
            // Closing the window goes through the same cleanup path as Dispose().
            Dispose(true);
        }

        #region IDisposable Support
        /// <summary>
        /// Set after the first Dispose(bool) call, so any later call from OnCloseWindow or Dispose
        /// does nothing.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only a DataContext that implements IDisposable is released; other view
                    // models are left alone.
                    var disposable = this.DataContext as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                        disposable = null;
                    }
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// To correctly implement the disposable pattern.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
    }
}
