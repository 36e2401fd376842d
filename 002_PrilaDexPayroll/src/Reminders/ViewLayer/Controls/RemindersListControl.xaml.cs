/*
 * Code-behind for the reminders list. The container constructor resolves IReminderUIService and
 * builds a POCO RemindersListControlViewModel. It points the view model's list at the appointment
 * items of the service's shared scheduler storage, so the list reflects the same appointments as
 * that scheduler. A preview mouse-wheel handler scrolls the ScrollViewer itself. Closing the
 * window or calling Dispose disposes the view model once.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Grid;
using PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.Reminders.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Unity;

namespace PrilaDex.Payroll.Reminders.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for RemindersListControl.xaml
    /// </summary>
    public partial class RemindersListControl : UserControl, IDisposable
    {
        private IUnityContainer container;

        public RemindersListControl() : base()
        {
            InitializeComponent();
        }

        public RemindersListControl(IUnityContainer container) : this()
        {
            this.container = container;
            IReminderUIService remindersService = container.Resolve<IReminderUIService>();
            RemindersListControlViewModel viewModel = ViewModelSource.Create<RemindersListControlViewModel>(() => new RemindersListControlViewModel(container));
            // The list source is set before DataContext is assigned, so bindings first attach with
            // the items already in place.
            viewModel.SetListDataSource(remindersService.Scheduler.Storage.AppointmentStorage.Items);
            this.DataContext = viewModel;
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scv = (ScrollViewer)sender;
            // Subtracting Delta turns wheel-up into scrolling toward the top. For example, an
            // offset of 300 with a Delta of 120 gives 180.
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            // Marking the event handled stops the default wheel scrolling from adding a second
            // scroll step.
            e.Handled = true;
        }

        public void OnCloseWindow()
        {
            Dispose(true);
        }

        #region IDisposable Support
        /// <summary>
        /// Guards Dispose(bool), so a second call from OnCloseWindow or Dispose does nothing.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    var disposable = this.DataContext as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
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
