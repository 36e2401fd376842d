/*
 * Code-behind for the recurrence editing control; it only loads its XAML.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace PrilaDex.Payroll.Reminders.ViewLayer.Controls
{
    public partial class RecurrenceControl : UserControl
    {
        public RecurrenceControl() : base()
        {
            this.InitializeComponent();
        }
    }
}
