/*
 * Hosts the scheduler named Scheduler in XAML. It forwards the scheduler storage's ReminderAlert
 * events to RemindersControlViewModel.ShowNotification. The container constructor creates that
 * view model through DevExpress ViewModelSource and sets it as DataContext. Dispose removes the
 * event subscription.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using DevExpress.XtraScheduler;
using PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Unity;

namespace PrilaDex.Payroll.Reminders.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for RemindersControl.xaml
    /// </summary>
    public partial class RemindersControl : UserControl
    {
        private IUnityContainer container;

        private RemindersControlViewModel remindersControlViewModel;

        public RemindersControl() : base()
        {
            InitializeComponent();
            // The subscription is made in the base constructor, but the handler uses the view
            // model, which only the container constructor assigns.
            Scheduler.Storage.ReminderAlert += Storage_ReminderAlert;
        }

        private void Storage_ReminderAlert(object sender, ReminderEventArgs e)
        {
            remindersControlViewModel.ShowNotification(e);
        }

        public RemindersControl(IUnityContainer container) : this()
        {
            this.container = container;
            // ViewModelSource.Create builds the POCO view model as a DevExpress runtime-generated
            // subclass rather than a plain instance.
            remindersControlViewModel = ViewModelSource.Create<RemindersControlViewModel>(() => new RemindersControlViewModel(container));
            this.DataContext = remindersControlViewModel;
        }

        public void Dispose()
        {
            // Only unsubscribes from the storage event; the view model is not disposed here.
            Scheduler.Storage.ReminderAlert -= Storage_ReminderAlert;
        }

        public DevExpress.Xpf.Scheduler.SchedulerControl SchedulerControl { get { return Scheduler; } }
    }
}
