/*
 * Settings view for currency rates whose only logic is re-reading the settings through its view
 * model's ReadSettingsCommand each time the control loads.
 */
using System.Windows;
using System.Windows.Controls;
using PrilaDex.FK.ManagedExtensions.ViewModels;

namespace PrilaDex.FK.ManagedExtensions.Views
{
    /// <summary>
    /// Interaction logic for CurrencyRatesSettingsView.xaml
    /// </summary>
    public partial class CurrencyRatesSettingsView : UserControl
    {
        private CurrencyRatesSettingsViewModel _viewModel;

        public CurrencyRatesSettingsView(CurrencyRatesSettingsViewModel viewModel)
        {
            InitializeComponent();

            _viewModel = viewModel;
            this.DataContext = viewModel;
            Loaded += CurrencyRatesSettingsView_Loaded;
        }

        /// <summary>
        /// Loaded can fire more than once, so settings are re-read whenever the view is shown
        /// again.
        /// </summary>
        private void CurrencyRatesSettingsView_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.ReadSettingsCommand.Execute(null);
        }
    }
}
