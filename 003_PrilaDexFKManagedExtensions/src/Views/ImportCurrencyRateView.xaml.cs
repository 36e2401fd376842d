/*
 * Code-behind for the currency rate import view that only binds the view to the
 * ImportCurrencyRateViewModel it is given.
 */
using System.Windows;
using System.Windows.Controls;
using PrilaDex.FK.ManagedExtensions.ViewModels;

namespace PrilaDex.FK.ManagedExtensions.Views
{
    /// <summary>
    /// Interaction logic for ImportCurrencyRateView.xaml
    /// </summary>
    public partial class ImportCurrencyRateView : UserControl
    {
        private ImportCurrencyRateViewModel viewModel;

        public ImportCurrencyRateView(ImportCurrencyRateViewModel viewModel)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            this.DataContext = viewModel;
        }
    }
}
