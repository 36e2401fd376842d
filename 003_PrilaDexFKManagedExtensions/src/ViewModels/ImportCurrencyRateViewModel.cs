using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net;
using System.Windows;
using System.Windows.Input;
using PrilaDex.Common.Wpf.ViewModel;
using DevExpress.Mvvm;
using PrilaDex.FK.ManagedExtensions.Interfaces;
using PrilaDex.FK.ManagedExtensions.DTO;
using PrilaDex.FK.ManagedExtensions.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.FK.ManagedExtensions.ViewModels
{
    /// <summary>
    /// View model for import currency rate from NBP WebAPI service
    /// </summary>
    public class ImportCurrencyRateViewModel: ViewModelBase
    {
        #region Prywatne pola
        /// <summary>
        /// Serwis do odczytu i zapisu kursów walut
        /// </summary>
        ICurrencyRateRepository currencyRateRepository;

        /// <summary>
        /// Serwis do pobierania kursów walut z NBP
        /// </summary>
        INbpCurrencyRateService nbpCurrencyRateService;

        /// <summary>
        /// Repozytorium walut
        /// </summary>
        ICurrencyRepository currencyRepository;

        /// <summary>
        /// Interfejs do wyświetlania informacji i błędów dla użytkownika
        /// </summary>
        IShowMessage showMessage;

        /// <summary>
        /// Komenda na przycisku Importuj
        /// </summary>
        private DelegateCommand importCommand;

        /// <summary>
        /// Komenda na przycisku Anuluj
        /// </summary>
        private DelegateCommand cancelCommand;

        /// <summary>
        /// Najniższa data jaką można pobrać z NBP
        /// </summary>
        DateTime minimalDate = new DateTime(2002, 01, 02);

        /// <summary>
        /// Data od jakiej pobieramy kursy walut z NBP
        /// </summary>
        DateTime dateFrom = DateTime.Now.Date;

        /// <summary>
        /// Data do jakiej pobieramy kursy walut z NBP
        /// </summary>
        DateTime dateTo = DateTime.Now.Date;

        /// <summary>
        /// Typ tabeli kursów walut zgodnie z tym co nadaje NBP
        /// </summary>
        CurrencyRateTableType tableType;

        /// <summary>
        /// Typ daty dla jakiej pobieramy kursy walut z NBP
        /// </summary>
        CurrencyRateDateType dateType;

        private bool _isImportInProgress;
        
        private Nullable<bool> dialogResult;
        /// <summary>
        /// Nagłówek okna
        /// </summary>
        private string headerInfo = "Pobierz z NBP";
        #endregion

        #region Konstruktor
        /// <summary>
        /// Tworzy obiekt ViewModel
        /// </summary>
        public ImportCurrencyRateViewModel(ICurrencyRateRepository currencyRateRepository, INbpCurrencyRateService nbpCurrencyRateService, ICurrencyRepository currencyRepository, IShowMessage showMessage)
        {
            this.currencyRepository = currencyRepository;
            this.currencyRateRepository = currencyRateRepository;
            this.nbpCurrencyRateService = nbpCurrencyRateService;
            this.showMessage = showMessage;

            // The command stays enabled while an import is running, because CanImport always
            // returns true.
            importCommand = new DelegateCommand(
                async () => { await ImportAsync(); },
                () => CanImport());

            cancelCommand = new DelegateCommand(
                () => Cancel(),
                () => CanCancel());
        }
        #endregion
        #region Właściwości tylko do odczytu
        #region ImportCommand
        /// <summary>
        /// Komenda do przycisku Importuj
        /// </summary>
        public ICommand ImportCommand
        {
            get { return importCommand; }
        }
        #endregion
        #region CancelCommand
        /// <summary>
        /// Komenda do przycisku Anuluj
        /// </summary>
        public ICommand CancelCommand
        {
            get { return cancelCommand; }
        }
        #endregion       
        #region MinimalDate
        /// <summary>
        /// Najniższa data jaką można pobrać z NBP
        /// </summary>
        public DateTime MinimalDate
        {
            get { return minimalDate; }
        }
        #endregion
        #region MaximalDate
        /// <summary>
        /// Najwyższa data jaką można pobrać z NBP
        /// </summary>
        public DateTime MaximalDate
        {
            // This includes the current time of day, unlike the default dates, which are truncated
            // to midnight.
            get { return DateTime.Now; }
        }
        #endregion    
        #region IsDateTypeEnabled
        /// <summary>
        /// Określa czy dostępny jest wybór typu daty
        /// True dostępny
        /// </summary>
        public bool IsDateTypeEnabled {
            get { return TableType == CurrencyRateTableType.C; }
        }
        #endregion            
        #endregion
        #region Właściwości zapisywalne
        #region DateFrom
        /// <summary>
        /// Data od jakiej pobieramy kursy walut z NBP
        /// </summary>
        public DateTime DateFrom
        {
            get { return dateFrom; }
            set
            {
                if (dateFrom != value)
                {
                    dateFrom = value;
                    OnPropertyChanged("DateFrom");
                }
            }
        }
        #endregion
        #region DateTo
        /// <summary>
        /// Data do jakiej pobieramy kursy walut z NBP
        /// </summary>
        public DateTime DateTo
        {
            get { return dateTo; }
            set
            {
                if (dateTo != value)
                {
                    dateTo = value;
                    OnPropertyChanged("DateTo");
                }
            }
        }
        #endregion
        #region TableType       
        /// <summary>
        /// Typ tabeli kursów walut zgodnie z tym co nadaje NBP
        /// </summary>
        public CurrencyRateTableType TableType {
            get { return tableType; }
            set
            {
                if (tableType != value)
                {
                    tableType = value;
                    // Date type selection is available only for table C. Any other table forces
                    // the publication date before TableType and IsDateTypeEnabled are reported as
                    // changed.
                    if (!IsDateTypeEnabled)
                    {
                        this.DateType = CurrencyRateDateType.PublicationDate;
                    }
                    OnPropertyChanged("TableType");
                    // IsDateTypeEnabled is derived from TableType, so it must be raised with it to
                    // refresh the bound control.
                    OnPropertyChanged("IsDateTypeEnabled");
                }
            }
        }
        #endregion        
        #region DateType
        /// <summary>
        /// Typ daty dla jakiej pobieramy kursy walut z NBP
        /// </summary>
        public CurrencyRateDateType DateType {
            get { return dateType; }
            set
            {
                if (dateType != value)
                {
                    dateType = value;
                    OnPropertyChanged("DateType");
                }
            }
        }
        #endregion
        #endregion
        #region Metody
        #region ImportCommand
        /// <summary>
        /// Metoda wykorzystywana do określania czy można wykonać import (dostępności przycisku Importuj)
        /// </summary>
        /// <returns>
        /// True, operacja importu jest dostępna
        /// False, operacja importu jest niedostępna</returns>
        public bool CanImport()
        {
            return true;
        }
        #endregion
        #region Import
        /// <summary>
        /// Importuje kursy walut z zadanego okresu od daty początkowej do daty końcowej
        /// </summary>  
        private void Import(Action<String> onImportError)
        {
            try
            {

                // Sprawdzamy czy data nie wychodzi poza zakres możłiwy pobrania z NBP.
                if (dateFrom < minimalDate)
                {
                    // The field is set directly rather than through the DateFrom property, so the
                    // clamped date raises no DateFrom change notification.
                    dateFrom = minimalDate;
                }


                // Dzielimy zakres dat jaki użytkownik chce zaimportować w przedziały po 90 dni
                List<Tuple<DateTime, DateTime>> rangesDays = SplitDateRange(dateFrom, dateTo, 90).ToList();


                // Pobieramy kody walut jakie udostępnia NBP w wybranej tabeli
                List<string> codes = ImportCurrencyTableCodes();


                // Pobieramy wszystkie wykluczone waluty z bazy danych
                CurrencyRatesSettings currencySettings = currencyRateRepository.GetSettings();
                List<string> excludeList = new List<string>();
                if (currencySettings.ExcludedCurrencies != null)
                {
                    // Excluded codes are uppercased so that exclusion ignores the case of both the
                    // setting and the currency shortcut.
                    excludeList.AddRange(currencySettings.ExcludedCurrencies.Select(c => c.ToUpper()));
                    
                }

                // In a split download a range with no table (a weekend, say) saves nothing and the
                // download goes on; its 404 is reported only when no range got any rates.
                WebException notFound = null;
                bool anyRates = false;

                // Iterujemy po wszytkich walutach w FK
                foreach (Currency currency in currencyRepository.GetAll())
                {
                    // Pobieramy tylko te rekordy dla waluty która jest udostęniona przez NBP oraz nie jest wykluczona z importu
                    if (codes.Contains(currency.Shortcut.ToUpper()) &&
                        (excludeList.Count <= 0 || !excludeList.Contains(currency.Shortcut.ToUpper())))
                    {                       
                        // Each range is fetched and saved separately, one service request per
                        // currency and range.
                        foreach (Tuple<DateTime, DateTime> range in rangesDays)
                        {
                            // Importujemy kurs waluty a dany przedziale czasowym
                            try
                            {
                                ImportCurrencyRates(currency, range.Item1, range.Item2);
                                anyRates = true;
                            }
                            catch (WebException wex) when ((wex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
                            {
                                notFound = wex;
                            }
                        }
                    }
                }

                if (notFound != null && !anyRates)
                {
                    throw notFound;
                }

            }
            catch (Exception e)
            {
                // Obsługujemy wyjątek
                if (onImportError != null)
                {
                    string message = "Program nie mógł pobrać kursów walut";
                    WebException wex = e as WebException;
                    HttpWebResponse response = wex != null ? wex.Response as HttpWebResponse : null;
                    // A 404 from the service is reported as rates that are not yet published, and
                    // every other failure shows the exception message.
                    if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                    {
                        message += ", ponieważ nie zostały jeszcze opublikowane.";
                    }
                    else
                    {
                        message += " z powodu błędu:\n" + e.Message;
                    }

                    // Wysyłamy informację o błędzie dalej
                    if (onImportError != null)
                    {
                        onImportError(message);
                    }
                }
            }
        }
        #endregion
        #region ImportAsync
        public async Task ImportAsync()
        {
            try
            {
                IsImportInProgress = true;

                // Errors are passed to the callback and are not rethrown, so the dialog result
                // below is set even after a failed import.
                await ImportAsync((string message) =>
                {
                    // The callback is invoked from inside Import, which runs on a thread-pool
                    // thread through Task.Run.
                    showMessage.ShowError(message, null);
                });

                // Zamykamy okno
                this.DialogResult = true;

            }
            finally
            {
                // Reset in finally, so the progress flag clears even if the import task throws.
                IsImportInProgress = false;
            }
        }


        /// <summary>
        /// Importuje kursy walut z zadanego okresu od daty początkowej do daty końcowej
        /// </summary>        
        public async Task ImportAsync(Action<String> onImportError)
        {

            // The import runs on a thread-pool thread so that network calls do not block the
            // dialog.
            await Task.Run(() =>
            {
                Import(onImportError);
            });
        }
        #endregion       
        #region ImportCurrencyRates
        /// <summary>
        /// Importuje kury walut z zadanego okresu od daty początkowej do daty końcowej
        /// </summary>      
        private void ImportCurrencyRates(Currency currency, DateTime from, DateTime to      )
        {
            //Pobieramy kurs dla aktualnej waluty z zadanego zakresu
            ExchangeRatesSeries rates = nbpCurrencyRateService.GetRates(tableType.ToString(), currency.Shortcut, from, to);
            // A null series or null rate list saves nothing for this currency and range, and no
            // error is raised.
            if (rates != null && rates.Rates != null)
            {
                List<CurrencyRate> cdnCurrencyRates = new List<CurrencyRate>();
                //Kursy dla kolejnych dat
                foreach (Rate item in rates.Rates)
                {
                    // When the bid is missing the mid rate is used, and 0 is used when the mid
                    // rate is missing too. With only Mid = 4.2 published, both the buying and
                    // selling rate become 4.2.
                    decimal bid = item.Bid.HasValue ? item.Bid.Value : item.Mid.HasValue ? item.Mid.Value : 0m;
                    decimal ask = item.Ask.HasValue ? item.Ask.Value : item.Mid.HasValue ? item.Mid.Value : 0m;
                    cdnCurrencyRates.Add( 
                        new CurrencyRate
                        {
                            Currency = currency.Shortcut,
                            Date = dateType == CurrencyRateDateType.ListingDate ? item.TradingDate : item.EffectiveDate,
                            TableName = $"Tabela nr {item.No} z dnia {item.EffectiveDate:yyyy-MM-dd}",
                            Remarks = item.No,
                            SellingRate = ask,
                            BuyingRate = bid
                        }
                   );
                }
                // One save per currency and range, holding every day the service returned for that
                // range.
                currencyRateRepository.Save(cdnCurrencyRates);
            }
        }
        #endregion
        #region ImportCurrencyTableCodes
        /// <summary>
        /// Importuje kody wszytskich walut które są udostęniane przez NBP
        /// </summary>    
        List<string> ImportCurrencyTableCodes()
        {
            //Pobieramy aktualną tabelę kursów wybranego typu
            ExchangeRatesTable rates = nbpCurrencyRateService.GetTable(tableType.ToString());
            List<string> codes = new List<string>();
            if (rates != null && rates.Rates != null)
            {           
                //Kody kolejnych walut z tabeli
                foreach (RateTable item in rates.Rates)
                {
                    // Codes are added as the service returns them, without changing their case.
                    codes.Add(item.Code);                        
                }
            }

            return codes;
        }
        #endregion
        #region IsImportInProgress
        public bool IsImportInProgress 
        {
            get
            {
                return _isImportInProgress;
            }
            set
            {
                if (_isImportInProgress == value)
                {
                    return;
                }
                _isImportInProgress = value;
                OnPropertyChanged("IsImportInProgress");
            }
        }
        #endregion
        #region CanCancel
        /// <summary>
        /// Metoda wykorzystywana do określania czy można wykonać anulować import (dostępności przycisku Anuluj)
        /// </summary>
        /// <returns>
        /// True, operacja Anuluj jest dostępna
        /// False, operacja Anuluj jest niedostępna</returns>
        public bool CanCancel()
        {
            return true;
        }
        #endregion
        #region Cancel
        /// <summary>
        /// Anuluje proces i ukrywa okno
        /// </summary>
        public void Cancel()
        {
            //Kończymy dzialanie formatki
            this.DialogResult = true;
        }
        #endregion
        #region DialogResult
        public Nullable<bool> DialogResult
        {
            get
            {
                return dialogResult;
            }
            set
            {
                var oldValue = dialogResult;
                var newValue = value;
                // Assigning the current value raises no notification, so after the result is first
                // set to true, setting true again does not re-trigger the view.
                if (oldValue != newValue)
                {
                    dialogResult = value;
                    OnPropertyChanged("DialogResult");
                }
            }
        }
        #endregion 
        #region HeaderInfo
        /// <summary>
        /// Nagłówek okna
        /// </summary>
        public string HeaderInfo
        {
            get
            {
                return headerInfo;
            }
            set
            {
                if (headerInfo != value)
                {
                    headerInfo = value;
                    OnPropertyChanged("HeaderInfo");
                }
            }
        }
        #endregion
        #region SplitDateRange
        /// <summary>
        /// Dzieli zakres dat na zadany przedział czasowy
        /// </summary>
        /// <param name="start">Data początkowa</param>
        /// <param name="end">Data końcowa</param>
        /// <param name="dayChunkSize">Ilość dni jakie powinien posiadać zadany przedział czasowy</param>
        /// <returns>Zwraca przedziały czasowo w dniach</returns>
        public static IEnumerable<Tuple<DateTime, DateTime>> SplitDateRange(DateTime start, DateTime end, int dayChunkSize)
        {
            // Each range ends dayChunkSize days after its start and the next range starts the day
            // after the previous end date, so no day is fetched twice. The loop stops once start
            // plus dayChunkSize reaches or passes end, and the last range always ends exactly at end.
            for (DateTime chunkEnd; (chunkEnd = start.AddDays(dayChunkSize)) < end; start = chunkEnd.AddDays(1))
                yield return Tuple.Create(start, chunkEnd);
            // This always yields at least one range. When start is on or after end, the only range
            // returned is (start, end) as given.
            yield return Tuple.Create(start, end);
        }
        #endregion
        #endregion
    }
}
