/*
 * Tests the currency-rate settings view model, which reads and saves the AutoImport setting
 * through CurrencyRateRepository. Turning auto import on also starts an import of NBP table A
 * through ImportCurrencyRateViewModel. The import fetches from a local NbpApiServer over HTTP and
 * finishes off the test thread, so the test waits for DialogResult before it checks the stored
 * rates.
 */
using System;
using System.Linq;
using System.Threading;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.ManagedExtensions.Services;
using PrilaDex.FK.ManagedExtensions.ViewModels;
using Stubs.Host;
using Stubs.Nbp;
using Xunit;

namespace PrilaDex.Tests.FK
{
    public class CurrencyRatesSettingsViewModelTests
    {
        [Fact]
        public void TurningAutoImportOnSavesItAndImportsLastMonthOfTableA()
        {
            using (var nbp = new NbpApiServer())
            {
                // One rate is 40 days old and one is 10 days old. Only the second falls within the
                // last month that the import is expected to fetch.
                nbp.AddRate("A", "USD", "dolar amerykański", "100/A/NBP", DateTime.Today.AddDays(-40), 3.90m);
                nbp.AddRate("A", "USD", "dolar amerykański", "120/A/NBP", DateTime.Today.AddDays(-10), 4.00m);
                var rates = new CurrencyRateRepository();
                var currencies = new CurrencyRepository();
                currencies.Currencies.Add(new Currency { Shortcut = "USD" });
                var messages = new MessageService();
                var import = new ImportCurrencyRateViewModel(rates, new NbpCurrencyRateService { ServiceURL = nbp.BaseUrl }, currencies, messages);
                var viewModel = new CurrencyRatesSettingsViewModel(import, rates, messages);
                // Settings are read first, so the change below is made over the stored values.
                viewModel.ReadSettingsCommand.Execute(null);

                viewModel.AutoImport = true;
                viewModel.SaveSettingsCommand.Execute(null);

                // Saving with import does not complete synchronously, so the test polls up to 20
                // seconds for DialogResult to become true.
                Assert.True(SpinWait.SpinUntil(() => viewModel.DialogResult == true, 20000));
                Assert.True(rates.Settings.AutoImport);
                Assert.Equal(new[] { "120/A/NBP" }, rates.Rates.Select(r => r.Remarks));
                // An empty message list means the import showed nothing to the user.
                Assert.Empty(messages.Messages);
            }
        }

        [Fact]
        public void StoredAutoImportIsShownAfterReading()
        {
            var rates = new CurrencyRateRepository();
            rates.Settings.AutoImport = true;
            var messages = new MessageService();
            var viewModel = new CurrencyRatesSettingsViewModel(new ImportCurrencyRateViewModel(rates, new NbpCurrencyRateService(), new CurrencyRepository(), messages), rates, messages);
            var shown = false;
            // The handler records AutoImport at the moment the change is announced. The test
            // therefore checks that reading raises PropertyChanged, not only that the value ends
            // up set.
            viewModel.PropertyChanged += (s, e) => { if (e.PropertyName == "AutoImport") shown = viewModel.AutoImport; };

            viewModel.ReadSettingsCommand.Execute(null);

            Assert.True(shown);
        }
    }
}
