/*
 * Backs a settings dialog with a single option, AutoImport. ReadSettingsCommand loads the option
 * from the repository without flagging a change, while setting the property raises HasChanges,
 * which enables SaveSettingsCommand. SaveSettings writes the option only when it differs from the
 * stored value. When that write turns auto import on, it also runs an import of table A covering
 * the last month through the injected ImportCurrencyRateViewModel, with IsImportInProgress set
 * while the import runs. Cancel offers to save pending changes, and errors are added as messages
 * rather than rethrown.
 */
using DevExpress.Mvvm;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace PrilaDex.FK.ManagedExtensions.ViewModels
{
    public class CurrencyRatesSettingsViewModel : ViewModelBase
    {
        #region Private fields
        private ICurrencyRateRepository _currencyRateRepository;
        private ImportCurrencyRateViewModel _importViewModel;
        private IShowMessage _showMessage;
        private bool? _dialogResult;
        private bool _autoImport;
        private string _headerInfo = "Ustawienia kursów walut";
        private bool _isImportInProgress;
        #endregion Private fields

        #region Construktor
        public CurrencyRatesSettingsViewModel(ImportCurrencyRateViewModel importViewModel, ICurrencyRateRepository currencyRateRepository, IShowMessage showMessage)
        {
            _currencyRateRepository = currencyRateRepository;
            _showMessage = showMessage;
            _importViewModel = importViewModel;


            // ReadSettings writes the field directly and notifies the view, so loading does not
            // set HasChanges.
            ReadSettingsCommand = new DelegateCommand(ReadSettings, () => true);
            // The async lambda awaits SaveSettings, which catches its own exceptions and reports
            // them through the message service.
            SaveSettingsCommand = new DelegateCommand(async () => await SaveSettings(), CanSave);
            CancelCommand = new DelegateCommand(Cancel, () => true);
        }
        #endregion Construktor

        #region Interface
        #region Commands
        public ICommand ReadSettingsCommand { get; private set; }
        public ICommand SaveSettingsCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        #endregion Commands
        private bool CanSave()
        {
            return HasChanges;
        }

        public bool AutoImport
        {
            get { return _autoImport; }
            set
            {
                if(_autoImport != value)
                {
                    _autoImport = value;
                    // Once set, HasChanges stays true for this instance. Toggling the option back
                    // to its stored value still counts as a change, but SaveSettings then finds
                    // nothing to write and just closes.
                    if (HasChanges == false)
                        HasChanges = true;

                    OnPropertyChanged("AutoImport");
                }
            }
        }
        public bool HasChanges { get; private set; }

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                if (this._dialogResult != value)
                {
                    this._dialogResult = value;
                    this.OnPropertyChanged("DialogResult");
                }
            }
        }

        public string HeaderInfo
        {
            get { return _headerInfo; }
            set
            {
                if (_headerInfo != value)
                {
                    _headerInfo = value;
                    OnPropertyChanged("HeaderInfo");
                }
            }
        }

        /// <summary>
        /// Raised around the automatic import so the view can show a busy state while it runs.
        /// </summary>
        public bool IsImportInProgress
        {
            get
            {
                return _isImportInProgress;
            }
            set
            {
                if (_isImportInProgress == value)
                    return;

                _isImportInProgress = value;
                OnPropertyChanged("IsImportInProgress");
            }
        }

        #endregion Interface

        #region Private methods
        /// <summary>
        /// When there are changes, asks a Yes/No question with No as the default. Yes awaits
        /// SaveSettings and then closes even if saving reported an error. No, or having no changes,
        /// closes without saving.
        /// </summary>
        public async void Cancel()
        {
            if(HasChanges)
            {
                var result = _showMessage.ShowMessage("Ustawienia zostały zmienione.\n\nCzy chcesz zapisać zmiany?", "Kursy walut", PossibleResults.YesNo, MessageType.Warning, MessageResult.No);
                if(result == MessageResult.Yes)
                {
                    await SaveSettings();
                    DialogResult = true;
                    return;
                }
            }

            DialogResult = true;
        }
        /// <summary>
        /// On failure, the error is added as a message and AutoImport keeps its previous value.
        /// </summary>
        private void ReadSettings()
        {
            try
            {
                var settings = _currencyRateRepository.GetSettings();
                _autoImport = settings.AutoImport;
                OnPropertyChanged("AutoImport");
            }
            catch (Exception ex)
            {
                _showMessage.AddMessage(ex.Message, MessageType.Error);
            }
        }

        private async Task SaveSettings()
        {
            try
            {
                var settings = _currencyRateRepository.GetSettings();
                // For example, stored false and current true saves the setting and then imports;
                // stored true and current true saves nothing and only closes.
                if(settings.AutoImport != _autoImport)
                {
                    settings.AutoImport = _autoImport;
                    _currencyRateRepository.SaveSettings(settings);

                    if (settings.AutoImport)
                    {
                        try
                        {
                            IsImportInProgress = true;
                            // The import covers table A from the same day one month earlier up to
                            // today.
                            _importViewModel.TableType = Enums.CurrencyRateTableType.A;
                            _importViewModel.DateFrom = DateTime.Today.AddMonths(-1);
                            _importViewModel.DateTo = DateTime.Today;
                            await _importViewModel.ImportAsync(null);
                        }
                        finally
                        {
                            // Cleared even when the import throws. The exception then reaches the
                            // outer catch, so DialogResult is not set and the dialog stays open,
                            // although the setting has already been saved.
                            IsImportInProgress = false;
                        }
                    }
                }

                DialogResult = true;
            }
            catch (Exception ex)
            {
                _showMessage.AddMessage(ex.Message, MessageType.Error);
            }
        }
        #endregion Private methods
    }
}
