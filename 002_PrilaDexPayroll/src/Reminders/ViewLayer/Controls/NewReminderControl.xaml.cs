/*
 * Code-behind for the reminder editing control. It keeps the Unity container, sets the given view
 * model as DataContext, and on Loaded hands the sender to NewReminderViewModel.UserControlLoaded.
 */
using PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.Reminders.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Unity;

namespace PrilaDex.Payroll.Reminders.ViewLayer.Controls
{
    public partial class NewReminderControl : UserControl
    {
        private IUnityContainer container;

        public DevExpress.Xpf.Scheduler.SchedulerControl Control { get; private set; }

        public NewReminderControl() : base()
        {
            this.InitializeComponent();
        }

        public NewReminderControl(IUnityContainer container, object viewModel) : this()
        {
            InitializeComponent();
            this.container = container;
            this.DataContext = viewModel;
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Does nothing when the DataContext is some other type or null, so the control can be
            // loaded without a NewReminderViewModel.
            if (DataContext != null && DataContext is NewReminderViewModel)
            {
                (DataContext as NewReminderViewModel).UserControlLoaded(sender);
            }
        }
    }
}
