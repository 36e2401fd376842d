/*
 * Code-behind for the DevExpress window that shows reminder alerts; it only loads its XAML.
 */
using DevExpress.Xpf.Core;
using System.Windows.Markup;

namespace PrilaDex.Payroll.Reminders.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for ReminderAlertWindow.xaml
    /// </summary>
    public partial class ReminderAlertWindow : DXWindow
    {
        public ReminderAlertWindow() : base()
        {
            InitializeComponent();
        }
    }
}
