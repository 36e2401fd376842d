/*
 * Exercises the add and edit view models for currency rates over an in-memory
 * CurrencyRateRepository, which the add model receives as two of its dependencies. Save computes
 * each rate's average and writes it through the repository. CanSave refuses a row that repeats the
 * currency, date and remarks of a stored rate, or an edit that changed nothing. A row removed from
 * the edit list is deleted on save. xUnit creates a new instance of the test class for each test,
 * so every test starts with an empty repository.
 */
using System;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.ManagedExtensions.ViewModels;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.FK
{
    public class CurrencyRateEditingTests
    {
        private readonly CurrencyRateRepository repository = new CurrencyRateRepository();

        [Fact]
        public void AddedRateIsSavedWithAverageOfBuyingAndSelling()
        {
            var viewModel = new AddCurrencyRateViewModel(repository, repository, new CurrencyRepository(), new MessageService());
            viewModel.CurrencyRates.Add(new CurrencyRateViewModel { Currency = "USD", Date = new DateTime(2024, 1, 2), BuyingRate = 4.10m, SellingRate = 4.30m, Remarks = "001/A/NBP/2024" });

            // Save is expected to store the row and then set DialogResult to true.
            viewModel.Save();

            var saved = Assert.Single(repository.Rates);
            // The average is (4.10 + 4.30) / 2 = 4.20.
            Assert.Equal(4.20m, saved.AverageRate);
            Assert.True(viewModel.DialogResult);
        }

        [Fact]
        public void RateForSameDateCurrencyAndTableCannotBeAddedTwice()
        {
            repository.Save(new[] { new CurrencyRate { Currency = "USD", Date = new DateTime(2024, 1, 2), BuyingRate = 4m, SellingRate = 4m, Remarks = "001/A/NBP/2024" } });
            var viewModel = new AddCurrencyRateViewModel(repository, repository, new CurrencyRepository(), new MessageService());
            var row = new CurrencyRateViewModel { Currency = "USD", Date = new DateTime(2024, 1, 2), BuyingRate = 4.10m, SellingRate = 4.30m, Remarks = "001/A/NBP/2024" };
            viewModel.CurrencyRates.Add(row);

            // The row matches the stored rate's currency, date and remarks, so it can't be saved.
            // Changing only the remarks to another table number allows it.
            Assert.False(viewModel.CanSave());
            row.Remarks = "002/A/NBP/2024";
            Assert.True(viewModel.CanSave());
        }

        [Fact]
        public void RateWithoutPositiveRatesIsNotSaved()
        {
            var viewModel = new AddCurrencyRateViewModel(repository, repository, new CurrencyRepository(), new MessageService());
            // The row has no date and no selling rate, so Save is expected to store nothing.
            viewModel.CurrencyRates.Add(new CurrencyRateViewModel { Currency = "USD", BuyingRate = 4.10m });

            viewModel.Save();

            Assert.Empty(repository.Rates);
        }

        [Fact]
        public void EditedRatesAreSavedUnderTheirIds()
        {
            var rate = new CurrencyRate { Currency = "USD", Date = new DateTime(2024, 1, 2), BuyingRate = 4m, SellingRate = 4.2m };
            repository.Save(new[] { rate });
            var viewModel = new EditCurrencyRateViewModel(repository, new CurrencyRepository(), new MessageService());
            viewModel.Edit(new[] { rate.Id });
            // Right after Edit loads the rate nothing has changed, so CanSave is false.
            Assert.False(viewModel.CanSave());

            viewModel.CurrencyRates.Single().SellingRate = 4.4m;
            viewModel.Save();

            var saved = Assert.Single(repository.Rates);
            Assert.Equal(rate.Id, saved.Id);
            // Only the selling rate changed, to 4.4, so the average becomes (4 + 4.4) / 2 = 4.2.
            Assert.Equal(4.2m, saved.AverageRate);
            // The rate was stored without remarks and comes back with an empty string, not null.
            Assert.Equal(string.Empty, saved.Remarks);
        }

        [Fact]
        public void RateRemovedInEditIsDeleted()
        {
            var kept = new CurrencyRate { Currency = "USD", Date = new DateTime(2024, 1, 2), BuyingRate = 4m, SellingRate = 4.2m };
            var removed = new CurrencyRate { Currency = "EUR", Date = new DateTime(2024, 1, 2), BuyingRate = 4.3m, SellingRate = 4.4m };
            repository.Save(new[] { kept, removed });
            var viewModel = new EditCurrencyRateViewModel(repository, new CurrencyRepository(), new MessageService());
            viewModel.Edit(new[] { kept.Id, removed.Id });

            // The row is removed from the edit list, not from the repository; that removal is what
            // makes Save delete the rate.
            viewModel.CurrencyRates.Remove(viewModel.CurrencyRates.Single(r => r.Id == removed.Id));
            viewModel.Save();

            Assert.Equal(kept.Id, Assert.Single(repository.Rates).Id);
        }
    }
}
