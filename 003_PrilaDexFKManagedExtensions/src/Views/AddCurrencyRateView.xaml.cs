/*
 * Code-behind for a form that adds currency rates in a grid bound to AddCurrencyRateViewModel. On
 * load it puts the user straight into editing the grid's new-item row, and a button opens the
 * currencies card index through IFkNavigator.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using PrilaDex.Common.Controls;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.ManagedExtensions.ViewModels;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.FK.ManagedExtensions.Views
{
    /// <summary>
    /// Interaction logic for AddCurrencyRateView.xaml
    /// </summary>
    public partial class AddCurrencyRateView : ICustomZoomAreas
    {
        private readonly AddCurrencyRateViewModel viewModel;
        private readonly IFkNavigator fkNavigator;

        public AddCurrencyRateView(AddCurrencyRateViewModel viewModel, IFkNavigator fkNavigator)
        {
            InitializeComponent();
            this.fkNavigator = fkNavigator;
            this.viewModel = viewModel;
            DataContext = viewModel;
            Loaded += AddCurrencyRateView_Loaded;
        }

        /// <summary>
        /// The order matters: the grid gets focus first, then the new-item row and the first column
        /// become current. ShowEditor comes last because it opens the editor in that focused cell.
        /// </summary>
        private void AddCurrencyRateView_Loaded(object sender, RoutedEventArgs e)
        {
            CurrencyRatesGrid.Focus();
            CurrencyRatesTableView.FocusedRowHandle = GridControl.NewItemRowHandle;
            CurrencyRatesGrid.CurrentColumn = CurrencyRatesGrid.Columns.First();
            CurrencyRatesTableView.ShowEditor();
        }

        private void NavigateCurrenciesButton_Click(object sender, RoutedEventArgs e)
        {
            fkNavigator.OpenCurrenciesCardIndex();
        }
    }
}
