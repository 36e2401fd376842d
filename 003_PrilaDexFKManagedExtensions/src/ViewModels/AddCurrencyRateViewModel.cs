/*
 * Backs a dialog for entering new currency rates, where each row is a CurrencyRateViewModel held
 * in CurrencyRates. Any change to that collection sets IsDirty, and IsDirty together with every
 * row's validity decides whether SaveCommand can run. Each row added to the collection gets
 * AlreadyExits registered as a validation policy, which asks the dynamic rate repository whether a
 * rate with the same date, currency and remarks is already stored. Save sends the queued deletions
 * first, then copies the rows into CurrencyRate entities through GetCurrencyRates and saves them.
 * On success it clears IsDirty and sets DialogResult to true so the view can close; on an
 * exception it shows an error message instead.
 */
using PrilaDex.Common.Wpf.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Common.Application;
using System.Collections.ObjectModel;

using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.Common.Interfaces;

using PrilaDex.Common.Wpf.Messages;
using PrilaDex.Common.Wpf.Validation.ErrorInformation;
using System.Collections.Specialized;
using DevExpress.Mvvm;

namespace PrilaDex.FK.ManagedExtensions.ViewModels
{

    public class AddCurrencyRateViewModel : ViewModelBase
    {
        private ICurrencyRateRepository currencyRateRepository;
        private IDynamicCurrencyRateRepository dynamicCurrencyRateRepository;
        private ICurrencyRepository currencyRepository;
        /// <summary>
        /// A single context instance is reused for every repository query this view model makes,
        /// both in Currencies and in AlreadyExits.
        /// </summary>
        private readonly WorkingContext workingContext = new WorkingContext();
        private IShowMessage showMessageService;
        /// <summary>
        /// Rates queued for deletion. Only entries with Id &gt; 0, meaning rows already stored, are
        /// added; Save passes them to the repository before it saves the current rows.
        /// </summary>
        private List<CurrencyRate> toDelete = new List<CurrencyRate>();
        private ObservableCollection<CurrencyRateViewModel> currencyRates = new ObservableCollection<CurrencyRateViewModel>();

        private DelegateCommand saveCommand;
        private DelegateCommand cancelCommand;
        private bool isDirty;
        private bool? dialogResult;

        /// <summary>
        /// Default dialog title, which callers can replace through HeaderInfo.
        /// </summary>
        private string headerInfo = "Dodaj kurs";

        public AddCurrencyRateViewModel(ICurrencyRateRepository currencyRateRepository,
            IDynamicCurrencyRateRepository dynamicCurrencyRateRepository,
            ICurrencyRepository currencyRepository,
            IShowMessage showMessageService)
        {
            this.currencyRateRepository = currencyRateRepository;
            this.dynamicCurrencyRateRepository = dynamicCurrencyRateRepository;
            this.currencyRepository = currencyRepository;
            this.showMessageService = showMessageService;

            // The IsDirty setter calls RaiseCanExecuteChanged on saveCommand, so the bound save
            // button re-checks CanSave whenever the dirty state flips.
            this.saveCommand = new DelegateCommand(this.Save, this.CanSave);
            this.cancelCommand = new DelegateCommand(this.Cancel, this.CanCancel);

            // The handler is attached in the constructor so that rows added later are hooked and
            // also mark the dialog dirty.
            this.currencyRates.CollectionChanged += CurrencyRates_CollectionChanged;
        }


        /// <summary>
        /// Every collection change, including a reset, sets IsDirty. The Contains checks skip items
        /// that appear in both NewItems and OldItems, such as a replace with the same instance, so
        /// handlers are not attached twice or detached by mistake.
        /// </summary>
        private void CurrencyRates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.IsDirty = true;
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    if (e.OldItems == null || !e.OldItems.Contains(item))
                    {
                        if (item is CurrencyRate rate)
                            rate.PropertyChanged += CurrencyRate_PropertyChanged;

                        // Attaches the duplicate check to the row's own validation, so IsValid in
                        // CanSave also rejects a rate that already exists in storage.
                        if (item is CurrencyRateViewModel vm)
                            vm.RegisterValidationPolicy(AlreadyExits);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    if (e.NewItems == null || !e.NewItems.Contains(item))
                    {
                        var rate = item as CurrencyRate;
                        if (rate != null)
                        {
                            rate.PropertyChanged -= CurrencyRate_PropertyChanged;
                            // A row with Id 0 has not been stored yet, so removing it only drops
                            // it from the list and queues nothing.
                            if (rate.Id > 0)
                            {
                                toDelete.Add(rate);
                            }
                        }
                    }
                }
            }
        }

        private void CurrencyRate_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IsDirty = true;
        }

        public ObservableCollection<CurrencyRateViewModel> CurrencyRates
        {
            get { return currencyRates; }
        }

        /// <summary>
        /// Queries the repository on every read and returns the Shortcut of each currency; nothing
        /// is cached.
        /// </summary>
        public List<string> Currencies
        {
            get { return currencyRepository.GetQueryable(workingContext).Select(c=>c.Shortcut).ToList(); }
        }

        public System.Windows.Input.ICommand SaveCommand
        {
            get { return saveCommand; }
        }

        public System.Windows.Input.ICommand CancelCommand
        {
            get { return cancelCommand; }
        }

        public bool IsDirty
        {
            get
            {
                return this.isDirty;
            }
            private set
            {
                if (this.isDirty != value)
                {
                    this.isDirty = value;
                    OnPropertyChanged("IsDirty");
                    saveCommand.RaiseCanExecuteChanged();
                }
            }
        }

        #region Save
        /// <summary>
        /// Returns false for an empty list or for any invalid row, and otherwise returns IsDirty.
        /// For example, two valid rows after an edit give true, and after a successful Save the
        /// same rows give false.
        /// </summary>
        public bool CanSave()
        {
            if (this.CurrencyRates == null || this.CurrencyRates.Count == 0)
                return false;
            foreach (var rate in this.CurrencyRates)
            {
                if (!rate.IsValid())
                    return false;
            }

            return this.IsDirty;
        }

        public void Save()
        {
            // Checked again here because Save is public and can be called without going through
            // the command.
            if (!CanSave())
                return;
        

            try
            {
                if (toDelete != null && toDelete.Count > 0)
                {
                    currencyRateRepository.Delete(toDelete);
                    // Replaced with a fresh list so that the same rates are not sent for deletion
                    // again on a later save.
                    toDelete = new List<CurrencyRate>();
                }

                if(this.CurrencyRates.Count > 0)
                    currencyRateRepository.Save(GetCurrencyRates());

                this.IsDirty = false;
                this.DialogResult = true;
            }
            catch (Exception)
            {
                showMessageService.ShowError("Wystąpił błąd w trakcie zapisywania danych.");
            }
            
        }
        #endregion
        #region Cancel
        public bool CanCancel()
        {
            return true;
        }

        /// <summary>
        /// Closes the dialog the same way Save does, without a prompt and without sending queued
        /// deletions.
        /// </summary>
        public void Cancel()
        {
            this.DialogResult = true;
        }
        #endregion

        public bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                if (this.dialogResult != value)
                {
                    this.dialogResult = value;
                    this.OnPropertyChanged("DialogResult");
                }
            }
        }

        public string HeaderInfo
        {
            get { return this.headerInfo; }
            set
            {
                if (this.headerInfo != value)
                {
                    this.headerInfo = value;
                    OnPropertyChanged("HeaderInfo");
                }
            }
        }

        /// <summary>
        /// Copies each row field by field into a new CurrencyRate entity. AverageRate is not part
        /// of the copy, and Remarks is passed through as is, even when it is null.
        /// </summary>
        public List<CurrencyRate> GetCurrencyRates()
        {
            if (this.CurrencyRates != null)
            {
                return this.CurrencyRates.Select(c => new CurrencyRate()
                {
                    Id = c.Id,
                    Date = c.Date,
                    Currency = c.Currency,
                    TableName = c.TableName,
                    BuyingRate = c.BuyingRate,
                    SellingRate = c.SellingRate,
                    Remarks = c.Remarks,
                    IsUsed = c.IsUsed
                }
                ).ToList();

            }

            return null;
        }
        /// <summary>
        /// Returns null for any named property, so the check runs only on whole-object validation,
        /// where propertyName is null. Rows without a currency or remarks are skipped. Otherwise a
        /// stored rate that matches date, currency and remarks exactly produces a one-element error
        /// list.
        /// </summary>
        public List<ValidationErrorInfo> AlreadyExits(ViewModelBase viewModel, string propertyName)
        {
            if (propertyName != null)
                return null;

            if (viewModel is CurrencyRateViewModel rate)
            {
                if (String.IsNullOrWhiteSpace(rate.Currency) || String.IsNullOrWhiteSpace(rate.Remarks))
                    return null;

                var exists = dynamicCurrencyRateRepository.GetCurrencyRatesQueryable(workingContext).Where(x => x.Date == rate.Date && x.Currency == rate.Currency && x.Remarks == rate.Remarks).Any();
                if (exists)
                    return new[] { new ValidationErrorInfo() { Message = "Kurs dla wskazanej tabeli już istnieje.", Severity = PrilaDex.Common.Wpf.Validation.ErrorInformation.ErrorSeverity.Error } }.ToList();
            }
            return null;
        }
    }
}
