/*
 * Backs a dialog for editing stored currency rates. Edit loads the rates by id, wraps each one in
 * a CurrencyRateViewModel and rebuilds CurrencyRates with its change handlers. Edits to a row or
 * to the collection set IsDirty, and IsDirty together with row validity enables SaveCommand.
 * Removing a row that has a stored Id queues an entity copy of it in toDelete. Save sends those
 * deletions first, then saves every remaining row converted by ToCurrencyRate, clears IsDirty and
 * sets DialogResult to true. Unlike the add dialog, no duplicate-check validation policy is
 * registered on the rows.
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
using System.ComponentModel;
using System.Collections.Specialized;
using DevExpress.Mvvm;
using PrilaDex.FK.ManagedExtensions.Enums;

namespace PrilaDex.FK.ManagedExtensions.ViewModels
{
    public class EditCurrencyRateViewModel : ViewModelBase
    {
        private ICurrencyRateRepository currencyRateRepository;
        private ICurrencyRepository currencyRepository;
        private readonly WorkingContext workingContext = new WorkingContext();
        private IShowMessage showMessageService;
        /// <summary>
        /// Holds entity copies of removed rows that were already stored, that is, rows with Id &gt;
        /// 0. Each copy captures the row's values at the moment it was removed.
        /// </summary>
        private List<CurrencyRate> toDelete = new List<CurrencyRate>();
        private ObservableCollection<CurrencyRateViewModel> currencyRates = new ObservableCollection<CurrencyRateViewModel>();

        private DelegateCommand saveCommand;
        private DelegateCommand cancelCommand;
        private bool isDirty;
        private bool? dialogResult;

        private string headerInfo = "Edytuj kurs";

        /// <summary>
        /// Hooks the initial empty collection; Edit later swaps in a populated one.
        /// </summary>
        public EditCurrencyRateViewModel(ICurrencyRateRepository currencyRateRepository, ICurrencyRepository currencyRepository, IShowMessage showMessageService)
        {
            this.currencyRateRepository = currencyRateRepository;
            this.currencyRepository = currencyRepository;
            this.showMessageService = showMessageService;

            this.saveCommand = new DelegateCommand(this.Save, this.CanSave);
            this.cancelCommand = new DelegateCommand(this.Cancel, this.CanCancel);

            this.currencyRates.CollectionChanged += CurrencyRates_CollectionChanged;
        }
        /// <summary>
        /// Replaces the collection instance and attaches the CollectionChanged handler to the new
        /// one. If nothing is found, the list stays empty and CanSave remains false.
        /// </summary>
        public void Edit(IEnumerable<int> ids)
        {
            // The row view models are filled through object initializers before PropertyChanged is
            // hooked, and the list constructor of ObservableCollection raises no
            // CollectionChanged. Because of this, loading leaves IsDirty false and saving stays
            // disabled until the user changes something.
            var source = currencyRateRepository.GetByIds(ids);

            if (source != null && source.Count > 0)
            {
                var rates = source.Select(c => new CurrencyRateViewModel()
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

                currencyRates = new ObservableCollection<CurrencyRateViewModel>(rates);
                currencyRates.CollectionChanged += CurrencyRates_CollectionChanged;

                foreach (var rate in currencyRates)
                {
                    rate.PropertyChanged += CurrencyRate_PropertyChanged;
                }

                // Notifies the view because the CurrencyRates property now returns a different
                // collection instance.
                OnPropertyChanged("CurrencyRates");
            }
        }

        private void CurrencyRates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.IsDirty = true;
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    if (e.OldItems == null || !e.OldItems.Contains(item))
                    {
                        // Row view models are hooked so that edits to them mark the dialog dirty.
                        if (item is CurrencyRateViewModel rate)
                            rate.PropertyChanged += CurrencyRate_PropertyChanged;
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    if (e.NewItems == null || !e.NewItems.Contains(item))
                    {
                        // The removed row is converted with ToCurrencyRate right away, because the
                        // deletion list holds entities rather than view models.
                        var rate = item as CurrencyRateViewModel;
                        if (rate != null)
                        {
                            rate.PropertyChanged -= CurrencyRate_PropertyChanged;
                            if (rate.Id > 0)
                            {
                                toDelete.Add(ToCurrencyRate(rate));
                            }
                        }
                    }
                }
            }
        }

        private void CurrencyRate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsDirty = true;
        }

        /// <summary>
        /// Read-only for binding, but the instance it returns changes after Edit; the view follows
        /// the change through the notification raised in Edit.
        /// </summary>
        public ObservableCollection<CurrencyRateViewModel> CurrencyRates
        {
            get { return currencyRates; }
        }

        public List<string> Currencies
        {
            get { return currencyRepository.GetQueryable(workingContext).Select(c => c.Shortcut).ToList(); }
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
        /// For example, rows just loaded by Edit give false until one of them is changed.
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
            if (!CanSave())
                return;

            try
            {
                // Deletions are sent before the save, and the list is then replaced so the same
                // rates are not deleted twice.
                if (toDelete != null && toDelete.Count > 0)
                {
                    currencyRateRepository.Delete(toDelete);
                    toDelete = new List<CurrencyRate>();
                }

                if(this.CurrencyRates.Count > 0)
                    currencyRateRepository.Save(GetCurrencyRates());

                // Reached only if both repository calls succeed. After an exception, IsDirty stays
                // true and the dialog remains open.
                this.IsDirty = false;
                this.DialogResult = true;
            }
            catch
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
        /// Closes without asking and without sending the queued deletions.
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
        /// Converts every current row with ToCurrencyRate; the result is null only if the
        /// collection itself is null.
        /// </summary>
        public List<CurrencyRate> GetCurrencyRates()
        {
           
            if(this.CurrencyRates != null)
            {
                return this.CurrencyRates.Select(ToCurrencyRate).ToList();
            }

            return null;
        }

        /// <summary>
        /// Copies the row field by field into a new entity, replacing a null Remarks with
        /// String.Empty. AverageRate is not copied.
        /// </summary>
        private static CurrencyRate ToCurrencyRate(CurrencyRateViewModel c)
        {
            return new CurrencyRate()
            {
                Id = c.Id,
                Date = c.Date,
                Currency = c.Currency,
                TableName = c.TableName,
                BuyingRate = c.BuyingRate,
                SellingRate = c.SellingRate,
                Remarks = c.Remarks ?? String.Empty,
                IsUsed = c.IsUsed
            };
        }
    }
}
