/*
 * Code-behind for ServiceDialog that only loads the control's XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace PrilaDex.Payroll.Common.ViewLayer.Absence.Registration.Controls
{
    /// <summary>
    /// Interaction logic for ServiceDialog.xaml
    /// </summary>
    public partial class ServiceDialog : UserControl
    {
        public ServiceDialog()
        {
            InitializeComponent();
        }
    }
}
