/*
 * Tests the currency-rate list view model: handing a rate to a document through a return handler,
 * deleting selected rates after a confirmation, and which commands the current selection allows.
 * The first tests build the view model directly over the shared repository, shell navigator and
 * message service fields, with no command plugins. The last two resolve everything from a Unity
 * container filled by HostServices.Register, so the list, the add and edit view models and the
 * repository are wired together as in the program. In those tests the list is expected to follow
 * changes made elsewhere.
 */
using System;
using System.Linq;
using System.Threading;
using Microsoft.Practices.Prism.Events;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.ManagedExtensions;
using PrilaDex.FK.ManagedExtensions.ViewModels;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.FK
{
    public class CurrencyRatesViewModelTests
    {
        /// <summary>
        /// The view model receives this as two of its dependencies, and the assertions read it
        /// back.
        /// </summary>
        private readonly CurrencyRateRepository repository = new CurrencyRateRepository();
        /// <summary>
        /// Collects the errors the view model shows; the refused-use test reads them.
        /// </summary>
        private readonly ShellNavigator shellNavigator = new ShellNavigator();
        /// <summary>
        /// Its QuestionAnswer decides how the confirmation before deleting is answered.
        /// </summary>
        private readonly MessageService showMessage = new MessageService();

        private CurrencyRatesViewModel CreateViewModel()
        {
            // The repository is passed twice, for two of the constructor's dependencies, and one
            // dependency is left null.
            return new CurrencyRatesViewModel(new ICommandPlugin<CurrencyRate>[0], new ICommandPlugin<CurrencyRateUse>[0],
                shellNavigator, repository, new CurrencyRepository(), new EventAggregator(), null, repository, showMessage);
        }

        private CurrencyRate AddRate(string currency, bool isUsed)
        {
            // Every rate gets the same date, with buying 4.10 and selling 4.30, so the tests tell
            // rates apart by currency and id.
            var rate = new CurrencyRate { Currency = currency, Date = new DateTime(2024, 1, 2), BuyingRate = 4.10m, SellingRate = 4.30m, IsUsed = isUsed };
            repository.Save(new[] { rate });
            return rate;
        }

        [Fact]
        public void UseReturnsSelectedRateOfChosenTypeAndMarksItUsed()
        {
            var rate = AddRate("USD", false);
            var handler = new ReturnHandler { Waluta = "USD", IdKursu = rate.Id };
            var viewModel = CreateViewModel();
            viewModel.ReturnAfterUseHandler = handler;
            // Choosing the selling type makes Use hand over 4.30 rather than the buying 4.10.
            viewModel.SelectedCurrencyRateType = CurrencyRateType.Selling;

            var result = viewModel.Use();

            Assert.Null(result.Error);
            Assert.Equal(4.30m, handler.Rate);
            Assert.Equal(new DateTime(2024, 1, 2), handler.data);
            Assert.True(repository.Rates.Single().IsUsed);
            // A successful return is expected to end use mode.
            Assert.False(viewModel.UseMode);
        }

        [Fact]
        public void UseKeepsUseModeAndShowsErrorWhenDocumentRefusesRate()
        {
            var rate = AddRate("USD", false);
            var viewModel = CreateViewModel();
            // The handler reports failure with this message, as a document refusing the rate
            // would.
            viewModel.ReturnAfterUseHandler = new ReturnHandler { IdKursu = rate.Id, Error = "Dokument zamknięty." };

            viewModel.Use();

            Assert.Equal(new[] { "Dokument zamknięty." }, shellNavigator.Errors);
            // After a refusal the message goes to the shell navigator and the list stays in use
            // mode.
            Assert.True(viewModel.UseMode);
        }

        [Fact]
        public void DeleteSkipsUsedRatesOnlyAfterUserAgrees()
        {
            var used = AddRate("USD", true);
            var unused = AddRate("EUR", false);
            var viewModel = CreateViewModel();
            viewModel.SelectedCurrencyRateIds = new[] { used.Id, unused.Id };

            // With the answer No nothing is deleted, not even the unused rate.
            showMessage.QuestionAnswer = MessageResult.No;
            viewModel.DeleteSelectedCurrencyRates();
            Assert.Equal(2, repository.Rates.Count);

            showMessage.QuestionAnswer = MessageResult.Yes;
            // With Yes the unused rate is deleted and the used one is kept.
            viewModel.DeleteSelectedCurrencyRates();
            Assert.Equal(new[] { used.Id }, repository.Rates.Select(r => r.Id));
        }

        [Fact]
        public void EditDeleteAndUseFollowTheIdsTheViewSelects()
        {
            var first = AddRate("USD", false);
            var second = AddRate("EUR", false);
            var third = AddRate("GBP", false);
            var handler = new ReturnHandler { IdKursu = first.Id };
            var viewModel = CreateViewModel();
            viewModel.ReturnAfterUseHandler = handler;

            // An empty selection allows neither delete nor edit.
            viewModel.SelectedCurrencyRateIds = new int[0];
            Assert.False(viewModel.CanDeleteCurrencyRates || viewModel.CanEditCurrencyRate());
            viewModel.SelectedCurrencyRateIds = new[] { second.Id, third.Id };
            Assert.True(viewModel.CanDeleteCurrencyRates && viewModel.CanEditCurrencyRate());
            // Two selected rates can be edited or deleted together but not used; use is expected
            // to need a single rate.
            Assert.False(viewModel.CanUseCurrencyRate());
            viewModel.SelectedCurrencyRateIds = new[] { third.Id };
            // Use writes the selected rate's id and currency into the handler, replacing the id
            // the handler was created with.
            viewModel.Use();

            Assert.Equal(third.Id, handler.IdKursu);
            Assert.Equal("GBP", handler.Waluta);
        }

        [Fact]
        public void OpenListShowsRatesAddedEditedAndDeletedThroughTheProgram()
        {
            // xunit's context would post the list's reload to the thread pool; the host's start has
            // no UI context, so the aggregator delivers on the publishing thread.
            SynchronizationContext.SetSynchronizationContext(null);
            var container = new UnityContainer();
            HostServices.Register(container);
            // Its toolbar commands and view navigator are WPF types, which Mono does not load.
            var list = container.Resolve<CurrencyRatesViewModel>(new ParameterOverride("commands", new ICommandPlugin<CurrencyRate>[0]),
                new ParameterOverride("useCommands", new ICommandPlugin<CurrencyRateUse>[0]), new ParameterOverride("viewNavigator", new InjectionParameter(typeof(IViewNavigator), null)));

            // The add and edit view models come from the same container as the list. Their saves
            // therefore reach the list's repository, and the list reloads without being asked.
            var add = container.Resolve<AddCurrencyRateViewModel>();
            add.CurrencyRates.Add(new CurrencyRateViewModel { Currency = "USD", Date = new DateTime(2024, 1, 2), BuyingRate = 4.10m, SellingRate = 4.30m, Remarks = "001/A/NBP/2024" });
            add.Save();
            var rate = Assert.Single(list.CurrencyRates);
            var edit = container.Resolve<EditCurrencyRateViewModel>();
            edit.Edit(new[] { rate.Id });
            edit.CurrencyRates.Single().SellingRate = 4.50m;
            edit.Save();
            // The edit is expected to show in the list as the new selling rate, not only in the
            // repository.
            Assert.Equal(4.50m, Assert.Single(list.CurrencyRates).SellingRate);
            list.SelectedCurrencyRateIds = new[] { rate.Id };
            list.DeleteSelectedCurrencyRates();

            Assert.Empty(list.CurrencyRates);
        }

        [Fact]
        public void UseAfterAnEditSendsTheEditedRate()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            var container = new UnityContainer();
            HostServices.Register(container);
            var rates = (CurrencyRateRepository)container.Resolve<ICurrencyRateRepository>();
            // A rate with the fixed id 5 is stored directly in the container's repository before
            // the list is created.
            rates.Save(new[] { new CurrencyRate { Id = 5, Currency = "EUR", Date = new DateTime(2024, 1, 2), BuyingRate = 4.31m, SellingRate = 4.39m } });
            var list = container.Resolve<CurrencyRatesViewModel>(new ParameterOverride("commands", new ICommandPlugin<CurrencyRate>[0]),
                new ParameterOverride("useCommands", new ICommandPlugin<CurrencyRateUse>[0]), new ParameterOverride("viewNavigator", new InjectionParameter(typeof(IViewNavigator), null)));
            var handler = new ReturnHandler();
            list.ReturnAfterUseHandler = handler;
            // The selection is set before the edit, so Use below has to read the rate as the edit
            // saved it, not as it was when selected.
            list.SelectedCurrencyRateIds = new[] { 5 };

            var edit = container.Resolve<EditCurrencyRateViewModel>();
            edit.Edit(new[] { 5 });
            edit.CurrencyRates.Single().BuyingRate = 4.33m;
            edit.Save();
            list.SelectedCurrencyRateType = CurrencyRateType.Buying;
            list.Use();

            Assert.Equal(4.33m, handler.Rate);
            // Both the handed-over rate and the stored one are expected to carry the edited 4.33.
            Assert.Equal(4.33m, rates.GetByIds(new[] { 5 }).Single().BuyingRate);
        }

        /// <summary>
        /// Return handler whose result reports success unless Error is set; when Error is set, it
        /// fails with that message.
        /// </summary>
        private class ReturnHandler : CurrencyRatesReturnHandler
        {
            public string Error { get; set; }

            public override CurrencyRatesReturnHandlerResult ReturnFromLink()
            {
                return new CurrencyRatesReturnHandlerResult(Error == null, Error);
            }
        }
    }
}
