/*
 * Backs a currency rate list window: it gives the grid a queryable of rates, builds a filter
 * string from the currency and date search fields, and tracks the selected ids along with the
 * first rate found for them. Assigning ReturnAfterUseHandler turns on use mode. In use mode the
 * list is pre-filtered by the handler's currency and its rate is preselected. Use then writes the
 * chosen rate and rate type into the handler, marks the rate used and saves it, and returns
 * through the handler. A rate-modified event reloads the list, and deletion leaves out rates that
 * are already used once the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Entities.Filters;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Events;
using DevExpress.Data.Linq;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Data.Filtering;
using PrilaDex.App.Interfaces.Enums;


namespace PrilaDex.FK.ManagedExtensions
{
    public class CurrencyRatesViewModel : ViewModelBase
    {
        private readonly IShellNavigator _shellNavigator;
        private IDynamicCurrencyRateRepository dynamicCurrencyRateRepository;
        private ICurrencyRepository _currencyRepository;
        private readonly IViewNavigator _viewNavigator;
        private IEventAggregator eventAggregator;
        private readonly ICurrencyRateRepository _currencyRateRepository;
        private readonly IShowMessage _showMessage;
        
        /// <summary>
        /// Passed to both GetCurrencyRatesQueryable calls, in the constructor and in ReloadList, so
        /// both queries share one context.
        /// </summary>
        private readonly WorkingContext _workingContext = new WorkingContext();
        /// <summary>
        /// ReloadList replaces this queryable rather than refreshing it, and SelectCurrencyRate
        /// searches it by Id.
        /// </summary>
        public IQueryable<CurrencyRate> CurrencyRates { get; set; }

        /// <summary>
        /// Setting this makes the first selected rate the SelectedCurrencyRate that edit, delete and
        /// use read, and raises change notices for IsOnlyOneCellSelected and CanDeleteCurrencyRates
        /// too, so bindings on them stay current; the same reference is ignored.
        /// </summary>
        public IEnumerable<int> SelectedCurrencyRateIds
        {
            get => _selectedCurrencyRateIds;
            set
            {
                if (_selectedCurrencyRateIds == value)
                    return;
                _selectedCurrencyRateIds = value;
                // Each new reference triggers a repository lookup, so the constructor must set
                // _currencyRateRepository before it assigns the first id array.
                SelectedCurrencyRate = _currencyRateRepository.GetByIds(value).FirstOrDefault();
                OnPropertyChanged(nameof(SelectedCurrencyRateIds));
                OnPropertyChanged(nameof(IsOnlyOneCellSelected));
                OnPropertyChanged(nameof(CanDeleteCurrencyRates));
            }
        }

        public CurrencyRateType SelectedCurrencyRateType { get; set; }

        public IEnumerable<int> _selectedCurrencyRateIds { get; set; } = new List<int>();

        private CurrencyRate _selectedCurrencyRate;

        public CurrencyRate SelectedCurrencyRate
        {
            get => _selectedCurrencyRate;
            set
            {
                // There is no equality check here, and only this property's own notice is raised;
                // the CanDeleteCurrencyRates notice comes from the SelectedCurrencyRateIds setter.
                _selectedCurrencyRate = value; 
                OnPropertyChanged(nameof(SelectedCurrencyRate));
            }
        }

        public CurrencyRatesViewModel(IEnumerable<ICommandPlugin<CurrencyRate>> commands, 
            IEnumerable<ICommandPlugin<CurrencyRateUse>> useCommands,
            IShellNavigator shellNavigator, 
            IDynamicCurrencyRateRepository dynamicCurrencyRateRepository,
            ICurrencyRepository currencyRepository,
            IEventAggregator eventAggregator,
            IViewNavigator viewNavigator,
            ICurrencyRateRepository currencyRateRepository,
            IShowMessage showMessage)
        {
            Commands = commands;
            UseCommands = useCommands;
            _shellNavigator = shellNavigator;
            _showMessage = showMessage;
            // Assigned before the empty id array below, because that assignment goes through the
            // SelectedCurrencyRateIds setter, which calls this repository.
            _currencyRateRepository = currencyRateRepository;
            CloseWindow = new DelegateCommand(() => { DialogResult = true;});
            _currencyRepository = currencyRepository;
            this.dynamicCurrencyRateRepository = dynamicCurrencyRateRepository;
            this.eventAggregator = eventAggregator;
            // A new empty array is a different reference from the initial list, so the setter
            // runs, looks up a rate for no ids and raises its notices.
            SelectedCurrencyRateIds = new int[]{};
            _viewNavigator = viewNavigator;
            
            // The owner has to call UnsubscribeEvents to stop later reloads.
            SubscribeEvents();
            InitializeCommands();

            CurrencyRates = dynamicCurrencyRateRepository.GetCurrencyRatesQueryable(_workingContext);
        }

        /// <summary>
        /// Use mode lasts while a handler is set: assigning one turns it on, and a successful Use
        /// clears it.
        /// </summary>
        public bool UseMode => ReturnAfterUseHandler != null;

        /// <summary>
        /// Queries the currency repository again on every read and yields only the shortcuts.
        /// </summary>
        public IEnumerable<string> Currencies => 
            _currencyRepository.GetAll()
                .Select(c => c.Shortcut);
        public ICommand ExportToExcelCommand { get; set; }
        public ICommand CopyToClipboardCommand { get; set; }

        public IEnumerable<ICommandPlugin<CurrencyRate>> Commands { get; private set; }
        public IEnumerable<ICommandPlugin<CurrencyRateUse>> UseCommands { get; private set; }
        /// <summary>
        /// Set by the view; CopyToClipboard and ExportToExcel call these delegates directly, so
        /// they must be assigned before either command runs.
        /// </summary>
        public Action CopyToClipboardAction { get; set; }
        public Action ExportToExcelAction { get; set; }

        public string HeaderInfo => "Okno kursów walut";

        private string _searchString, _searchCurrency, _searchFilterString;
        private DateTime? _searchDateFrom, _searchDateTo;

        public string SearchString
        {
            get => _searchString;
            set
            {
                // Unlike the currency and date fields, changing this text does not rebuild
                // SearchFilterString.
                _searchString = value;
                OnPropertyChanged(nameof(SearchString));
            }
        }

        public string SearchCurrency
        {
            get => _searchCurrency;
            set
            {
                _searchCurrency = value;
                OnPropertyChanged(nameof(SearchCurrency));
                // Each of the three filter fields rebuilds the whole filter from the current
                // values of all three.
                BuidSearchFilter();
            }
        }

        public DateTime? SearchDateFrom
        {
            get => _searchDateFrom;
            set
            {
                _searchDateFrom = value;
                OnPropertyChanged(nameof(SearchDateFrom));
                BuidSearchFilter();
            }
        }

        public DateTime? SearchDateTo
        {
            get => _searchDateTo;
            set
            {
                _searchDateTo = value; 
                OnPropertyChanged(nameof(SearchDateTo));
                BuidSearchFilter();
            }
        }

        public string SearchFilterString
        {
            get => _searchFilterString;
            set
            {
                _searchFilterString = value;
                OnPropertyChanged(nameof(SearchFilterString));
            }
        }

        /// <summary>
        /// Depends on the looked-up SelectedCurrencyRate and not on the id count, so it can differ
        /// from IsOnlyOneCellSelected.
        /// </summary>
        public bool CanDeleteCurrencyRates => SelectedCurrencyRate != null;

        /// <summary>
        /// Take(2) stops after two ids, so a large selection is never counted in full; zero ids and
        /// two or more ids both give false.
        /// </summary>
        public bool IsOnlyOneCellSelected => SelectedCurrencyRateIds.Take(2).Count() == 1;
        
        private bool? _dialogResult;

        public bool? DialogResult
        {
            get => _dialogResult;
            set
            {
                // A notice is raised only on a real change, so running CloseWindow twice raises it
                // once.
                if (_dialogResult == value)
                    return;
                _dialogResult = value;
                OnPropertyChanged(nameof(DialogResult));
            }
        }

        public DelegateCommand CloseWindow { get; private set; }

        private void InitializeCommands()
        { 
            CopyToClipboardCommand = new DelegateCommand(CopyToClipboard);
            ExportToExcelCommand = new DelegateCommand(ExportToExcel);
        }

        private void CopyToClipboard()
        {
            CopyToClipboardAction();
        }

        private CurrencyRatesReturnHandler _returnAfterUseHandler;

        public void ExportToExcel()
        {
            ExportToExcelAction();
        }

        public CurrencyRatesReturnHandler ReturnAfterUseHandler
        {
            get => _returnAfterUseHandler;
            set
            {
                if(_returnAfterUseHandler == value)
                    return;
                _returnAfterUseHandler = value;
                
                // Filters are set before selecting, so the filter already reflects the handler's
                // currency; with a null handler both calls return at once and only the notices
                // fire.
                SetDefaultFiltersBasedOnReturnHandlerData();
                SelectCurrencyRate();

                OnPropertyChanged(nameof(ReturnAfterUseHandler));
                OnPropertyChanged(nameof(UseMode));
            }
        }

        private void SelectCurrencyRate()
        {
            if (!(UseMode && ReturnAfterUseHandler != null))
return;
            if (ReturnAfterUseHandler.IdKursu != null)
            {
                var currencyRateId = ReturnAfterUseHandler.IdKursu.Value;

                // Skips the lookup when the handler's rate is already the only selection, e.g. ids
                // {42} with IdKursu 42.
                if (SelectedCurrencyRateIds.Count() == 1 && SelectedCurrencyRateIds.First() == currencyRateId)
return;
                // Searches the grid's queryable by Id; a rate not found there leaves the selection
                // unchanged, and more than one match makes SingleOrDefault throw.
                var currencyRate = CurrencyRates?.SingleOrDefault(x => x.Id == currencyRateId);

                if (currencyRate != null)
                {
                    SelectedCurrencyRate = currencyRate;
                    // Assigning the ids raises the selection notices and, through the setter,
                    // reads SelectedCurrencyRate again from the repository.
                    SelectedCurrencyRateIds = new []{currencyRateId};
                }
            }
        }

        private void SetDefaultFiltersBasedOnReturnHandlerData()
        {
            if (_returnAfterUseHandler == null)
return;
            // Only the handler's currency presets a filter; the date fields are left as they are.
            if (_returnAfterUseHandler.Waluta != null)
            {
                SearchCurrency = _returnAfterUseHandler.Waluta;
                return;
            }
        }

        /// <summary>
        /// Maps the chosen kind to a field, e.g. Selling returns SellingRate; any other enum value
        /// yields 0.
        /// </summary>
        private decimal GetRateOfType(CurrencyRate rate, CurrencyRateType type)
        {
            switch (type)
            {
                case CurrencyRateType.Buying:
                    return rate.BuyingRate;
                case CurrencyRateType.Selling:
                    return rate.SellingRate;
                case CurrencyRateType.Average:
                    return rate.AverageRate;
                default:
                    return 0m;
            }
        }

        public CurrencyRatesReturnHandlerResult Use()
        {
            if (ReturnAfterUseHandler == null)
                return new CurrencyRatesReturnHandlerResult(true,
                    "Okno jest w trybie Użyj, ale nie ustawiono linka do dokumentu.");

            if (SelectedCurrencyRate == null)
                return new CurrencyRatesReturnHandlerResult(false, "Nie wybrano kursu.");

            // The handler gets the type, id, rate, currency (as both Symbol and Waluta) and date
            // of the selection before ReturnFromLink is called.
            ReturnAfterUseHandler.RateType = SelectedCurrencyRateType;
            ReturnAfterUseHandler.IdKursu = SelectedCurrencyRate.Id;
            ReturnAfterUseHandler.Rate = GetRateOfType(SelectedCurrencyRate, SelectedCurrencyRateType);
            ReturnAfterUseHandler.Symbol = SelectedCurrencyRate.Currency;
            ReturnAfterUseHandler.Waluta = SelectedCurrencyRate.Currency;
            ReturnAfterUseHandler.data = SelectedCurrencyRate.Date;
            
            // Marked used and saved before ReturnFromLink, so the mark stays even when the handler
            // reports an error, and DeleteSelectedCurrencyRates will skip this rate.
            SelectedCurrencyRate.IsUsed = true;
            
            _currencyRateRepository.Save(new []{SelectedCurrencyRate});
            
            var result = ReturnAfterUseHandler.ReturnFromLink();
            

            // On error the handler stays set, so use mode continues; on success, clearing it
            // through the setter turns use mode off and raises notices.
            if (result.Error != null)
            {
                _shellNavigator.ShowError(result.Error);
            }
            else
            {
                ReturnAfterUseHandler = null;
            }

            return result;
        }

        /// <summary>
        /// Builds an And group of up to three conditions; e.g. currency EUR with only a start date
        /// gives a currency-equals test and a Date &gt;= start test, and both date bounds are
        /// inclusive.
        /// </summary>
        private void BuidSearchFilter()
        {
            // The instance only feeds nameof, so the filter's column names follow the Currency and
            // Date property names.
            var entity = new CurrencyRate();
            CriteriaOperator currencyEqualsFilter = null;
            CriteriaOperator toDateFilter = null;
            CriteriaOperator fromDateFilter = null;

            if (!string.IsNullOrEmpty(SearchCurrency))
                currencyEqualsFilter = new BinaryOperator(nameof(entity.Currency), SearchCurrency, BinaryOperatorType.Equal);

            if (SearchDateFrom != null)
                fromDateFilter = new BinaryOperator(nameof(entity.Date), SearchDateFrom, BinaryOperatorType.GreaterOrEqual);

            if (SearchDateTo != null)
                toDateFilter = new BinaryOperator(nameof(entity.Date), SearchDateTo, BinaryOperatorType.LessOrEqual);

            SearchFilterString = new GroupOperator(GroupOperatorType.And, currencyEqualsFilter, fromDateFilter,
                toDateFilter).LegacyToString();
        }

        

        internal void DeleteSelectedCurrencyRates()
        {
            var selectedCurrencyRateIds = SelectedCurrencyRateIds;
            // Keeps only ids whose rates come back unused; e.g. three selected ids with one used
            // rate give two deletable ids.
            var canBeDeleteIds = _currencyRateRepository.GetByIds(SelectedCurrencyRateIds).Where(r => r.IsUsed == false).Select(r => r.Id);

            // Any selected id that doesn't come back as an unused rate makes the counts differ; in
            // the example, 3 against 2 asks the user.
            if (selectedCurrencyRateIds.Count() != canBeDeleteIds.Count())
            {
                var message = "Zaznaczono kursy, które zostały już użyte na dokumencie. Takich kursów nie można usunąć dlatego zostaną one pominięte w trakcie usuwania danych. Czy chcesz kontynuować?";

                // Only an explicit No stops the deletion; any other answer goes on to delete the
                // unused rates.
                if (_showMessage.ShowQuestion(message, null) == MessageResult.No)
return;
            }

            _currencyRateRepository.Delete(canBeDeleteIds);
        }

        public void SubscribeEvents()
        {
            // ThreadOption.UIThread makes the reload, which replaces CurrencyRates and raises
            // notices, run on the UI thread.
            eventAggregator.GetEvent<CompositePresentationEvent<CurrencyRateModifiedEvent>>().Subscribe(CurrencyRateModified, ThreadOption.UIThread);
        }

        private void CurrencyRateModified(CurrencyRateModifiedEvent obj)
        {
            ReloadList();
        }

        public void UnsubscribeEvents()
        {
            eventAggregator.GetEvent<CompositePresentationEvent<CurrencyRateModifiedEvent>>().Unsubscribe(CurrencyRateModified);
        }

        public bool CanEditCurrencyRate() => SelectedCurrencyRate != null;

        public void ReloadList()
        {
            // A new queryable is taken and the change is announced, so the grid runs its query
            // again; the selected rate is read again, so edit, delete and use see the new values.
            CurrencyRates = dynamicCurrencyRateRepository.GetCurrencyRatesQueryable(_workingContext);
            // Only SelectedCurrencyRate is refreshed; the id selection and its dependent notices
            // stay as they were.
            SelectedCurrencyRate = _currencyRateRepository.GetByIds(SelectedCurrencyRateIds).FirstOrDefault();
            OnPropertyChanged(nameof(CurrencyRates));
        }

        public void EditCurrencyRate()
        {
            // The whole id selection goes to the edit view, though CanEditCurrencyRate only checks
            // that a first rate was found.
            var view = _viewNavigator.CreateCurencyRateEditView(SelectedCurrencyRateIds);
            _shellNavigator.ShowDialog(view);
        }

        /// <summary>
        /// Needs use mode and exactly one selected id, since Use writes a single rate into the
        /// handler.
        /// </summary>
        public bool CanUseCurrencyRate() => UseMode && IsOnlyOneCellSelected;
    }
}
