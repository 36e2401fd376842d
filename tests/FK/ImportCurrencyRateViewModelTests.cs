/*
 * Tests how ImportCurrencyRateViewModel imports currency rates from a local HTTP server into the
 * rate repository. Each test seeds rates on NbpApiServer and points NbpCurrencyRateService at its
 * BaseUrl. It then sets the table type and date range on the view model and blocks on ImportAsync,
 * which reports each problem through the callback it is given. The cases cover excluded and
 * unlisted currencies, dating table C rates by their listing date, splitting a long range into
 * parts, and ranges for which no table exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.ManagedExtensions.Enums;
using PrilaDex.FK.ManagedExtensions.Services;
using PrilaDex.FK.ManagedExtensions.ViewModels;
using Stubs.Host;
using Stubs.Nbp;
using Xunit;

namespace PrilaDex.Tests.FK
{
    public class ImportCurrencyRateViewModelTests
    {
        [Fact]
        public void ImportSavesRatesOfListedCurrenciesThatAreNotExcluded()
        {
            using (var nbp = new NbpApiServer())
            {
                nbp.AddRate("A", "USD", "dolar amerykański", "001/A/NBP/2024", new DateTime(2024, 1, 2), 3.9432m);
                nbp.AddRate("A", "EUR", "euro", "001/A/NBP/2024", new DateTime(2024, 1, 2), 4.3480m);
                // The exclusion list is matched regardless of case, so lower-case "eur" keeps EUR
                // out. XYZ is listed but has no rate, which leaves USD as the only saved rate.
                var rates = new CurrencyRateRepository { Settings = { ExcludedCurrencies = new List<string> { "eur" } } };
                var currencies = new CurrencyRepository();
                currencies.Currencies.AddRange(new[] { "USD", "EUR", "XYZ" }.Select(c => new Currency { Shortcut = c }));
                var errors = new List<string>();
                var viewModel = new ImportCurrencyRateViewModel(rates, new NbpCurrencyRateService { ServiceURL = nbp.BaseUrl },
                    currencies, new MessageService())
                {
                    TableType = CurrencyRateTableType.A,
                    DateFrom = new DateTime(2024, 1, 1),
                    DateTo = new DateTime(2024, 1, 5)
                };

                // Wait blocks until the import completes, so the assertions see every saved rate.
                viewModel.ImportAsync(errors.Add).Wait();

                Assert.Empty(errors);
                var rate = Assert.Single(rates.Rates);
                Assert.Equal("USD", rate.Currency);
                // A table A row has a single mid value, which is stored as both the buying and the
                // selling rate. The table number goes into Remarks.
                Assert.Equal("001/A/NBP/2024", rate.Remarks);
                Assert.Equal(3.9432m, rate.BuyingRate);
                Assert.Equal(3.9432m, rate.SellingRate);
            }
        }

        [Fact]
        public void TableCRatesImportedForTheListingDateAreDatedByIt()
        {
            using (var nbp = new NbpApiServer())
            {
                // The table C row has bid 3.9 and ask 4.0, and its last argument is a listing date
                // one day before the table's own date. With ListingDate chosen, the saved rate
                // takes that earlier day.
                nbp.AddRate("C", "USD", "dolar amerykański", "002/C/NBP/2024", new DateTime(2024, 1, 3), null, 3.9m, 4.0m, new DateTime(2024, 1, 2));
                var rates = new CurrencyRateRepository();
                var currencies = new CurrencyRepository();
                currencies.Currencies.Add(new Currency { Shortcut = "USD" });
                var viewModel = new ImportCurrencyRateViewModel(rates, new NbpCurrencyRateService { ServiceURL = nbp.BaseUrl },
                    currencies, new MessageService())
                {
                    TableType = CurrencyRateTableType.C,
                    DateType = CurrencyRateDateType.ListingDate,
                    DateFrom = new DateTime(2024, 1, 1),
                    DateTo = new DateTime(2024, 1, 5)
                };

                var errors = new List<string>();
                viewModel.ImportAsync(errors.Add).Wait();

                Assert.Empty(errors);
                Assert.Equal(new DateTime(2024, 1, 2), Assert.Single(rates.Rates).Date);
            }
        }

        [Fact]
        public void PeriodLongerThanServiceLimitIsImportedInParts()
        {
            using (var nbp = new NbpApiServer())
            {
                // 2024-03-31 ends the first part; it must not be fetched again with the second.
                foreach (var day in new[] { new DateTime(2024, 1, 2), new DateTime(2024, 3, 31), new DateTime(2024, 6, 28), new DateTime(2024, 6, 30) })
                    nbp.AddRate("A", "USD", "dolar amerykański", day.ToString("MMdd"), day, 4m);
                var rates = new CurrencyRateRepository();
                var currencies = new CurrencyRepository();
                currencies.Currencies.Add(new Currency { Shortcut = "USD" });
                var errors = new List<string>();
                var viewModel = new ImportCurrencyRateViewModel(rates, new NbpCurrencyRateService { ServiceURL = nbp.BaseUrl },
                    currencies, new MessageService())
                {
                    // The half-year range is longer than one request may cover, so the import
                    // fetches it in consecutive parts.
                    DateFrom = new DateTime(2024, 1, 1),
                    DateTo = new DateTime(2024, 6, 30)
                };

                viewModel.ImportAsync(errors.Add).Wait();

                Assert.Empty(errors);
                // The four days come out once each and in order, so the day that ends the first
                // part is not fetched again by the next part.
                Assert.Equal(new[] { "0102", "0331", "0628", "0630" }, rates.Rates.Select(r => r.Remarks));
            }
        }

        /// <summary>
        /// 2024-01-06 (Saturday) to 2024-04-07 (Sunday) ends in a range of a weekend only.
        /// </summary>
        [Fact]
        public void RangeWithoutATableIsSkippedUnlessNoRangeHasRates()
        {
            using (var nbp = new NbpApiServer())
            {
                // A single table on the Friday holds all three currencies. The first range reaches
                // it, and the range's last part covers only a weekend.
                foreach (var code in new[] { "USD", "EUR", "CHF" })
                    nbp.AddRate("A", code, code, "067/A/NBP/2024", new DateTime(2024, 4, 5), 4m);
                var rates = new CurrencyRateRepository();
                var currencies = new CurrencyRepository();
                currencies.Currencies.AddRange(new[] { "USD", "EUR", "CHF" }.Select(c => new Currency { Shortcut = c }));
                var errors = new List<string>();
                var viewModel = new ImportCurrencyRateViewModel(rates, new NbpCurrencyRateService { ServiceURL = nbp.BaseUrl },
                    currencies, new MessageService())
                {
                    DateFrom = new DateTime(2024, 1, 6),
                    DateTo = new DateTime(2024, 4, 7)
                };

                // The weekend-only part yields no table, yet no error is reported because an
                // earlier part had rates.
                viewModel.ImportAsync(errors.Add).Wait();
                Assert.Empty(errors);
                Assert.Equal(new[] { "USD", "EUR", "CHF" }, rates.Rates.Select(r => r.Currency));

                // The second range starts on that same weekend and reaches no published table, so
                // no part has rates. One error is reported and the three saved rates stay as they
                // were.
                viewModel.DateFrom = new DateTime(2024, 4, 6);
                viewModel.DateTo = new DateTime(2024, 7, 14);
                viewModel.ImportAsync(errors.Add).Wait();
                Assert.EndsWith("nie zostały jeszcze opublikowane.", Assert.Single(errors));
                Assert.Equal(3, rates.Rates.Count);
            }
        }

        [Fact]
        public void MissingTableIsReportedAsNotYetPublished()
        {
            using (var nbp = new NbpApiServer())
            {
                var errors = new List<string>();
                var viewModel = new ImportCurrencyRateViewModel(new CurrencyRateRepository(),
                    new NbpCurrencyRateService { ServiceURL = nbp.BaseUrl }, new CurrencyRepository(), new MessageService());

                // With nothing seeded and an empty currency list, the view model's default range
                // finds no table, and the single message says the rates have not yet been
                // published.
                viewModel.ImportAsync(errors.Add).Wait();

                Assert.EndsWith("nie zostały jeszcze opublikowane.", Assert.Single(errors));
            }
        }
    }
}
