using System.Windows;
using System.Windows.Controls;
using PrilaDex.Payroll.eZLA.ApplicationLayer.ViewModels;

namespace PrilaDex.Payroll.eZLA.ViewLayer.Controls
{
    /// <summary>
    /// Logika interakcji dla klasy EzlaPasswordControl.xaml
    /// </summary>
    public partial class EzlaPasswordControl : UserControl
    {
        public EzlaPasswordControl()
        {
            InitializeComponent();
        }
        public EzlaPasswordControl(EzlaPasswordDialogViewModel viewModel) : this()
        {
            this.DataContext= viewModel;
        }

        /// <summary>
        /// Passes the sender to the view model once the control is loaded, because the content host
        /// cannot supply a command parameter.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Wywołanie zdarzenia ciągnięte przez MVVM nie jest możliwe ponieważ ContentControl nie ma parametru CommandParameter
            if (this.DataContext != null && this.DataContext is EzlaPasswordDialogViewModel) {
                (this.DataContext as EzlaPasswordDialogViewModel).UserControlLoaded(sender);
            }
        }
    }
}
