/*
 * Code-behind for a currency rate edit form bound to EditCurrencyRateViewModel. Callers pass the
 * ids of the rates to edit through Edit, which only forwards them to the view model, and a button
 * opens the currencies card index through IFkNavigator.
 */
using DevExpress.Xpf.Core;
using PrilaDex.Common.Controls;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.ManagedExtensions.ViewModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.FK.ManagedExtensions.Views
{
    /// <summary>
    /// Interaction logic for EditCurrencyRateView.xaml
    /// </summary>
    public partial class EditCurrencyRateView : ICustomZoomAreas
    {
        #region Private Members

        private readonly EditCurrencyRateViewModel viewModel;
        private readonly IFkNavigator fkNavigator;

        #endregion 

        public EditCurrencyRateView(EditCurrencyRateViewModel viewModel, IFkNavigator fkNavigator)
        {
            InitializeComponent();
            this.fkNavigator = fkNavigator;
            this.viewModel = viewModel;
            DataContext = viewModel;
            Loaded += EditCurrencyRateView_Loaded;

        }

        /// <summary>
        /// Puts keyboard focus on the grid each time the view loads, so editing can start without a
        /// click.
        /// </summary>
        private void EditCurrencyRateView_Loaded(object sender, RoutedEventArgs e)
        {
            CurrencyRatesGrid.Focus();
        }

        /// <summary>
        /// Loading the chosen rates is done entirely by the view model; this view holds no state of
        /// its own for them.
        /// </summary>
        public void Edit(IEnumerable<int> ids)
        {
            viewModel.Edit(ids);
        }

        private void NavigateCurrenciesButton_Click(object sender, RoutedEventArgs e)
        {
            fkNavigator.OpenCurrenciesCardIndex();
        }
    }
}
