/*
 * Runs a window that lists e-ZLA records grouped per item: it fills the grid from the repository
 * on load, or from the PUE service or CSV files on demand, then validates and imports the rows and
 * reports a summary. Each long action follows one pattern: set WaitShow and a message, do the work
 * on a thread-pool task, wrap grid changes in BeginUpdate/EndUpdate of the grid update service,
 * then clear WaitShow. A continuation that runs only on fault clears WaitShow as well. Before new
 * data replaces the grid, CanImportNewItems asks whether to discard unimported rows, and
 * CanCloseWindow asks the same on closing; both remove the discarded records through the e-ZLA
 * service. Export and print are handed to callbacks passed to the constructor.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Core;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.App.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
using PrilaDex.Payroll.Interfaces.Cpp;
using System.Text;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer.ViewModels
{
    public class EzlaImportViewModel : IDisposable
    {
        /// <summary>
        /// Reads source data from PUE or from CSV files and returns the grouped items that replace
        /// the grid.
        /// </summary>
        protected IEzlaDataProcessingService EzlaDataProcessingService;
        protected IApplicationInfo iApplicationInfo;
        protected IEzlaSettings ezlaSettings;
        /// <summary>
        /// Repository loading, validation, import, removal by id and the skipped-status test all go
        /// through this service.
        /// </summary>
        protected IEzlaService iEzlaService;
        protected ICppEmployeeMgr cppEmployeeManager;

        /// <summary>
        /// Supplied by the host view. ExportToExcel and PrintButton call them and skip the call
        /// when they are null.
        /// </summary>
        private Action<ISaveFileDialogService> exportToExcelHandler;
        private Action printHandler;

        /// <summary>
        /// Looked up anew on each access through the DevExpress POCO service extensions, like the
        /// message box and grid update services below.
        /// </summary>
        protected ISaveFileDialogService SaveFileDialogService
        {
            get
            {
                return this.GetService<ISaveFileDialogService>();
            }
        }

        protected virtual IMessageBoxService MessageBoxService
        {
            get
            {
                return this.GetService<IMessageBoxService>();
            }
        }

        protected virtual IDispatcherService DispatcherService
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The load, fetch and discard paths replace this collection rather than change it.
        /// HasGridElements is recomputed after each replacement, and CanImportNewItems relies on
        /// that flag.
        /// </summary>
        public virtual ObservableCollection<IEzlaDataToImport> EZLAItemsToImport { get; set; }

        public PrilaDex.Payroll.Interfaces.ITreeListControlSafeUpdateService GridSafeUpdateService
        {
            get
            {
                return this.GetService<PrilaDex.Payroll.Interfaces.ITreeListControlSafeUpdateService>();
            }
        }
        /// <summary>
        /// Invoked through the dispatcher after validation and after import, so the view can redraw
        /// once the service has changed the items.
        /// </summary>
        public Action RefreshViewAfterValidation { get; set; }

        /// <summary>
        /// True while a background task runs; CanCloseWindow returns false for that whole time.
        /// </summary>
        public virtual bool WaitShow { get; set; }
        public virtual string WaitShowMessage { get; set; }
        public virtual bool HasGridElements { get; set; }
        /// <summary>
        /// Set once in the constructor by CheckLicenceType; GetFromPUEButton refuses to run while
        /// it is false.
        /// </summary>
        public virtual bool HasLicence { get; set; }

        /// <summary>
        /// Raised by CloseWindowByEvent; with no subscriber, nothing happens.
        /// </summary>
        public event EventHandler closeWindows;

        #region Constructors
        /// <summary>
        /// Stores the collaborators and resolves HasLicence from licencingManager, which is not
        /// kept afterwards. It then starts with an empty grid and no wait overlay. The three
        /// callbacks are optional.
        /// </summary>
        public EzlaImportViewModel(IEzlaDataProcessingService ezlaDataProcessingService, ILicencingManager licencingManager, IEzlaSettings ezlaSettings, IEzlaService iEzlaService, IApplicationInfo iApplicationInfo, ICppEmployeeMgr cppEmployeeManager,
        Action<ISaveFileDialogService> exportToXlsx = null, Action print = null, Action refreshViewAfterValidation = null) : base()
        {
            this.EzlaDataProcessingService = ezlaDataProcessingService;
            this.iApplicationInfo = iApplicationInfo;
            this.ezlaSettings = ezlaSettings;
            this.iEzlaService = iEzlaService;
            this.exportToExcelHandler = exportToXlsx;
            this.printHandler = print;
            this.RefreshViewAfterValidation = refreshViewAfterValidation;
            this.cppEmployeeManager = cppEmployeeManager;

            CheckLicenceType(licencingManager);

            this.EZLAItemsToImport = new ObservableCollection<IEzlaDataToImport>();
            this.WaitShow = false;
            this.WaitShowMessage = string.Empty;
            this.HasGridElements = false;
        }
        #endregion

        /// <summary>
        /// Loads the stored records on a background task; the overlay stays up until the repository
        /// call returns.
        /// </summary>
        public void UserControlLoaded()
        {
            WaitShow = true;
            WaitShowMessage = "Wczytywanie e-ZLA";
            Task.Run(() => 
            {
                GridSafeUpdateService.BeginUpdate();
                EZLAItemsToImport = iEzlaService.GetEzlaDataToImportFromRepository();
                // If the repository returns null, the null-conditional gives null, and null > 0 is
                // false, so the flag becomes false instead of throwing.
                HasGridElements = EZLAItemsToImport?.Count > 0;
                GridSafeUpdateService.EndUpdate();

                // The success path clears the overlay here. The OnlyOnFaulted continuation clears
                // it only when the task throws, so it is cleared on both paths.
                WaitShow = false;
                return;
            }).ContinueWith(t => 
            {
                //Jeżeli wyrzuci wyjątek (nie powinien - ale na wszelki wypadek) to wyłączamy ekran blokady.
                WaitShow = false;
                return;
            }
            , TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Starts from false and turns true only when three things hold: the module licence fetched
        /// by its fixed code exists, it has at least one functionality, and the functionality with
        /// the fixed code reports IsAvailable. A null licence or a null functionality list leaves
        /// the flag false through the null-conditional comparison.
        /// </summary>
        protected void CheckLicenceType(ILicencingManager licencingManager)
        {
            HasLicence = false;
            Licence licence = licencingManager.GetModuleLicence("KIP");

            if (licence?.Functionalities?.Count > 0)
            {
                Functionality functionality = licence.Functionalities.FirstOrDefault(x => x.Code == "ZLA");

                if (functionality != null)
                {
                    HasLicence = functionality.IsAvailable();
                }
            }
        }

        /// <summary>
        /// Calls ValidateEmployeeAndEZLA on every grouped item in a background task. It then queues
        /// the refresh callback on the dispatcher so the grid shows the updated state.
        /// </summary>
        public void ValidateGridButton()
        {
            WaitShow = true;
            WaitShowMessage = "Trwa sprawdzanie poprawności danych";
            Task.Run(() =>
            {
                Thread.Sleep(500);
                GridSafeUpdateService.BeginUpdate();

                // A null or empty collection skips validation, but the update bracket is still
                // closed and the refresh still runs.
                if (EZLAItemsToImport?.Count > 0)
                {
                    foreach (var item in EZLAItemsToImport)
                    {
                        iEzlaService.ValidateEmployeeAndEZLA(item);
                    }
                }

                GridSafeUpdateService.EndUpdate();

                if (RefreshViewAfterValidation != null)
                    DispatcherService.BeginInvoke(RefreshViewAfterValidation);

                WaitShow = false;
                return;
            }).ContinueWith(t =>
            {
                //Jeżeli wyrzuci wyjątek (nie powinien - ale na wszelki wypadek) to wyłączamy ekran blokady.
                WaitShow = false;
                return;
            }
            , TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Forwards to the employee manager and does nothing when none was supplied.
        /// </summary>
        public void ShowUser(int id)
        {
            cppEmployeeManager?.ShowEmployeData(id, 2);
        }

        #region ButtonActions
        /// <summary>
        /// Checks the licence first, then the three PUE settings, then CanImportNewItems. If any
        /// check fails, it shows a message or keeps the grid and returns before a task starts.
        /// </summary>
        public void GetFromPUEButton()
        {
            if (!HasLicence)
            {
                MessageBoxService.ShowMessage("Nie możesz wykonać importu danych z PUE, ponieważ nie posiadasz odpowiedniej licencji.\n\nAby wykupić licencję skontaktuj się ze swoim opiekunem handlowym lub działem sprzedaży Sage."
                                                  , iApplicationInfo.ProductName, MessageButton.OK, MessageIcon.Error);
                return;
            }
            if (string.IsNullOrEmpty(ezlaSettings.EMail) || string.IsNullOrEmpty(ezlaSettings.Password) || string.IsNullOrEmpty(ezlaSettings.PasswordZip))
            {
                MessageBoxService.ShowMessage("Usługa dostępu do PUE nie została poprawnie skonfigurowana.\nPrzejdź do okna ustawień i uzupełnij brakujące dane."
                                                  , iApplicationInfo.ProductName, MessageButton.OK, MessageIcon.Error);
                return;
            }

            if (!CanImportNewItems())
            {
                return;
            }

            this.WaitShow = true;
            WaitShowMessage = "Łączenie z PUE";
            Task.Run(() =>
            {
                Thread.Sleep(500);
                // IsAPIRequest true selects the PUE read. The message box service is passed along
                // so the processing service can show messages itself.
                IEzlaSourceDataParameters parameters = new EzlaSourceDataParameters() { IsAPIRequest = true, messageBoxService = this.MessageBoxService };
                List<IEzlaDataToImport> newEzlaItemsToImport = EzlaDataProcessingService.ReadSourceData(parameters);

                GridSafeUpdateService.BeginUpdate();

                // A null result keeps the grid as CanImportNewItems left it, which is empty once
                // the user has agreed to discard.
                if (newEzlaItemsToImport != null)
                {
                    EZLAItemsToImport = new ObservableCollection<IEzlaDataToImport>(newEzlaItemsToImport);
                        //Odświeżamy informację czy mamy w gridzie jakieś elementy
                    HasGridElements = EZLAItemsToImport?.Count > 0;
                }

                GridSafeUpdateService.EndUpdate();

                WaitShow = false;
                return;
            }).ContinueWith(t =>
            {
                //Jeżeli wyrzuci wyjątek (nie powinien - ale na wszelki wypadek) to wyłączamy ekran blokady.
                WaitShow = false;
                return;
            }
            , TaskContinuationOptions.OnlyOnFaulted); 
        }

        /// <summary>
        /// Lets the user pick one or more CSV files, then reads them through the same processing
        /// service with IsAPIRequest false. Cancelling the dialog leaves the grid as
        /// CanImportNewItems left it, which may already be cleared.
        /// </summary>
        public void GetFromFileButton()
        {
            if (!CanImportNewItems())
            {
                return;
            }

            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.Filter = "Plik CSV (*.csv) | *.csv";
            fileDialog.Multiselect = true;

            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                WaitShow = true;
                WaitShowMessage = "Przetwarzanie plików e-ZLA";
                Task.Run(() =>
                {
                    GridSafeUpdateService.BeginUpdate();

                    IEzlaSourceDataParameters parameters = new EzlaSourceDataParameters() { IsAPIRequest = false, messageBoxService = this.MessageBoxService };
                    // The dialog's selected file names are copied into a new list owned by the
                    // parameters.
                    parameters.Paths = new List<string>(fileDialog.FileNames);

                    List<IEzlaDataToImport> newEzlaItemsToImport = EzlaDataProcessingService.ReadSourceData(parameters);

                    EZLAItemsToImport = new ObservableCollection<IEzlaDataToImport>(newEzlaItemsToImport);
                    HasGridElements = EZLAItemsToImport?.Count > 0;

                    GridSafeUpdateService.EndUpdate();

                    WaitShow = false;
                    return;
                }).ContinueWith(t =>
                {
                    //Jeżeli wyrzuci wyjątek (nie powinien - ale na wszelki wypadek) to wyłączamy ekran blokady.
                    WaitShow = false;
                    return;
                }
                , TaskContinuationOptions.OnlyOnFaulted); 
            }
        }

        /// <summary>
        /// Decides whether new data may replace the grid, and an empty grid passes at once.
        /// Otherwise it gathers two id lists: records that are unimported and not in a skipped
        /// status (idList), and records in a skipped status (idList2). If idList has entries the
        /// user is asked: Yes keeps the grid and returns false, while No removes both id sets and
        /// clears the grid. Example: rows {imported, skipped, pending} give idList [pending] and
        /// idList2 [skipped].
        /// </summary>
        private bool CanImportNewItems()
        {
            if (!HasGridElements ) 
            {
                // return true, ponienieważ w widoku nie ma żadnych zwolnień
                return true;
            }

            //Pobieramy id wszystkich niezaimportowanych i zaimportowany lista e-ZLA
            List<long> idList = new List<long>();
            List<long> idList2 = new List<long>();
            foreach (IEzlaDataToImport item in EZLAItemsToImport)
            {
                List<IEzlaData> zlaNotImported = item.eZLAData.Where(x => x.WasImported == false && !iEzlaService.IsSkippedStatus(x.StatusZaswiadczenia)).ToList();
                if (zlaNotImported?.Count > 0)
                {
                    idList.AddRange(zlaNotImported.Select(x => x.Id));
                }
            }
            foreach (IEzlaDataToImport item in EZLAItemsToImport)
            {
                List<IEzlaData> zlaSkipped = item.eZLAData.Where(x => iEzlaService.IsSkippedStatus(x.StatusZaswiadczenia)).ToList();
                if (zlaSkipped?.Count > 0)
                {
                    idList2.AddRange(zlaSkipped.Select(x => x.Id));
                }
            }

            if(idList?.Count > 0)
            {
                #region pytanie o usunięcie niezaimportowaych
                MessageResult result = MessageBoxService.ShowMessage("Posiadasz niezaimportowane e-ZLA. Czy chcesz wrócić do obecnego okna?\n\nWybór opcji „Nie” usunie listę\u00A0zwolnień z obecnego widoku.\nJeśli zwolnienia zostały pobrane za pomocą akcji „Pobierz z PUE” ich ponowne pobranie nie będzie możliwe."
                    , iApplicationInfo.ProductName, MessageButton.YesNo, MessageIcon.Warning);

                if (result == MessageResult.Yes)
                {
                    return false;
                }

                // Runs only after the user answers No. Imported records stay in storage and are
                // only dropped from the view.
                iEzlaService.RemoveEzlaDataByIds(idList);
                iEzlaService.RemoveEzlaDataByIds(idList2);
                //Zrzucamy z widoku wszystkie dostępne elementy z gridu
                EZLAItemsToImport = new ObservableCollection<IEzlaDataToImport>();
                HasGridElements = EZLAItemsToImport?.Count > 0;
                #endregion
                return true;
            }

            //Niezaimportowanych nie mamy, ale zaimportowane skipped mamy - czyścimy je.
            iEzlaService.RemoveEzlaDataByIds(idList2);
            //Zrzucamy z widoku wszystkie dostępne elementy z gridu
            EZLAItemsToImport = new ObservableCollection<IEzlaDataToImport>();
            // With nothing unimported, the skipped ids are removed without asking, and the empty
            // collection drops the already imported rows from the view too.
            HasGridElements = EZLAItemsToImport?.Count > 0;
            return true;
        }

        /// <summary>
        /// Sets xlsx defaults on the dialog service and hands the service to the host's export
        /// callback. Without a callback the defaults are set but nothing is exported.
        /// </summary>
        public void ExportToExcel()
        {
            SaveFileDialogService.DefaultExt = "xlsx";
            SaveFileDialogService.Filter = "Plik programu Microsoft Excel|*.xlsx";
            SaveFileDialogService.FilterIndex = 1;
            SaveFileDialogService.DefaultFileName = "Lista nieobecności";
            if (this.exportToExcelHandler != null)
            {
                this.exportToExcelHandler(SaveFileDialogService);
            }
        }

        public void PrintButton()
        {
            if (this.printHandler != null)
            {
                this.printHandler();
            }
        }

        /// <summary>
        /// Imports the grid through ImportEvent on a background task and shows a summary. The
        /// imported count is the records flagged imported after the call minus those flagged before
        /// it: 5 records with 2 flagged before and 4 after report 2. Not-imported counts unimported
        /// records outside skipped statuses. Skipped counts records in a skipped status, whatever
        /// their import flag.
        /// </summary>
        public void ImportWindow()
        {
            this.WaitShow = true;
            WaitShowMessage = "Trwa importowanie danych";
            Task.Run(() =>
            {
                Thread.Sleep(500);

                //Sprawdzam wszystkie zaimportowane i niezaimportowane elementy, wyliczam ich liczby
                int itemsImported = 0;
                int itemsAlreadyImported = 0; //importowane z poziomu innego stanowiska w trakcie trwania obecnego importu
                int itemsSkipped = 0;
                int itemsForSkipping = 0;
                HashSet<string> skippedStatuses = new HashSet<string>();
                foreach (var item in EZLAItemsToImport)
                {
                    //Sprawdzenie wszystkich pozycji ile było zaimportowanych przed obecnym importem
                    itemsAlreadyImported += item.eZLAData.Where(x => x.WasImported == true).ToList().Count;
                }

                // The loop below rereads WasImported after this call, so the summary reflects
                // whatever flags the import sets on these same items.
                iEzlaService.ImportEvent(EZLAItemsToImport);

                if (this.RefreshViewAfterValidation != null)
                    DispatcherService.BeginInvoke(this.RefreshViewAfterValidation);

                foreach (var item in EZLAItemsToImport)
                {
                    //Sprawdzenie wszystkich pozycji ile było zaimportowanych w trakcie tego importu
                    itemsImported += item.eZLAData.Where(x => x.WasImported == true).ToList().Count;

                    //Sprawdzenie wszystkich pozycji ile było pominięcych
                    List<IEzlaData> itemSkipped = item.eZLAData.Where(x => iEzlaService.IsSkippedStatus(x.StatusZaswiadczenia)).ToList();
                    itemsSkipped += itemSkipped.Count;
                    //Pobranie wszystkich pozycji, które mogłyby zostać zaimportowane
                    itemsForSkipping += item.eZLAData.Where(x => x.WasImported == false && !iEzlaService.IsSkippedStatus(x.StatusZaswiadczenia)).ToList().Count;
                    //Wyciąganie potrzebnych informacji o statusach (nazw oraz ile się ich pojawia)
                    foreach (IEzlaData itemStatus in itemSkipped)
                    {
                        // Lowercasing before adding to the HashSet merges statuses that differ
                        // only in case, so each status name is listed once.
                        skippedStatuses.Add(itemStatus.StatusZaswiadczenia.ToLower());
                    }
                }

                string endStatus = string.Empty;
                // The separator is a newline plus a dash, so with the leading dash written below
                // each status gets its own bullet line. For {x, y} the result is x, a newline,
                // then "- y".
                endStatus = string.Join("\n- ", skippedStatuses);

                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Podsumowanie importu:");
                sb.AppendLine("- zaimportowane: " + (itemsImported - itemsAlreadyImported).ToString());
                sb.AppendLine("- niezaimportowane: " + itemsForSkipping.ToString());
                // Append rather than AppendLine, so the text ends on this line when nothing was
                // skipped. The blocks below add the line break and a blank line only when skipped
                // records exist.
                sb.Append("- pominięte: " + itemsSkipped.ToString());

                if (itemsSkipped > 0)
                    sb.AppendLine("");

                // Several skipped records sharing one distinct status use the single-status
                // sentence. Exactly one skipped record uses the single-record sentence.
                if (itemsSkipped > 1)
                {
                    sb.AppendLine("");
                    if (skippedStatuses.Count > 1)
                    {
                        sb.Append("Pominięte zostały zwolnienia o statusach:\n- ");
                        sb.Append(endStatus);   
                    }
                    else
                    {
                        sb.Append("Pominięte zostały zwolnienia o statusie ");
                        sb.Append(endStatus + ".");  
                    }
                }
                else if (itemsSkipped == 1)
                {
                    sb.AppendLine("");
                    sb.Append("Pominięte zostało zwolnienie o statusie ");
                    sb.Append(endStatus + ".");
                }

                // The summary box is a UI call made from the background task, so it is queued on
                // the dispatcher.
                DispatcherService.BeginInvoke(() =>
                {
                    MessageBoxService.ShowMessage(sb.ToString(), iApplicationInfo.ProductName, MessageButton.OK, MessageIcon.Information);
                });

                WaitShow = false;
                return;
            }).ContinueWith(t =>
            {
                //Jeżeli wyrzuci wyjątek (nie powinien - ale na wszelki wypadek) to wyłączamy ekran blokady.
                WaitShow = false;
                return;
            }
            , TaskContinuationOptions.OnlyOnFaulted); 
        }
    
        /// <summary>
        /// Raises closeWindows with this view model as the sender.
        /// </summary>
        public void CancelWindow()
        {
            CloseWindowByEvent(this, EventArgs.Empty);
        }

        public void CloseWindowByEvent(object sender, EventArgs args)
        {
            if (this.closeWindows != null)
                this.closeWindows(sender, args);
        }

        /// <summary>
        /// Gathers unimported ids and skipped-status records the same way CanImportNewItems does.
        /// With unimported ids the user chooses: Yes keeps everything stored, No removes both sets,
        /// and Cancel returns false to keep the window open. Without unimported ids, the skipped
        /// records are removed without asking. Every path except Cancel returns false while
        /// WaitShow is true, so the window cannot close during a running task.
        /// </summary>
        public bool CanCloseWindow()
        {
            List<long> idList = new List<long>();
            List<IEzlaData> itemsForSkip = new List<IEzlaData>();
            foreach (IEzlaDataToImport item in EZLAItemsToImport)
            {
                List<IEzlaData> zlaNotImported = item.eZLAData.Where(x => x.WasImported == false && !iEzlaService.IsSkippedStatus(x.StatusZaswiadczenia)).ToList();
                if (zlaNotImported?.Count > 0)
                {
                    idList.AddRange(zlaNotImported.Select(x => x.Id));
                }
            }
            foreach (IEzlaDataToImport item in EZLAItemsToImport)
            {
                List<IEzlaData> zlaSkipped = item.eZLAData.Where(x => iEzlaService.IsSkippedStatus(x.StatusZaswiadczenia)).ToList();
                if (zlaSkipped?.Count > 0)
                {
                    itemsForSkip.AddRange(zlaSkipped);
                }
            }
            if (idList?.Count > 0)
            {
                #region pytanie o usunięcie niezaimportowaych
                MessageResult result = MessageBoxService.ShowMessage("Posiadasz niezaimportowane e-ZLA.\n\nJeśli zwolnienia zostały pobrane za pomocą akcji „Pobierz z PUE” ich ponowne pobranie nie będzie możliwe.\n\nCzy chcesz zachować niezaimportowane e-ZLA do dalszej pracy?"
                    , iApplicationInfo.ProductName, MessageButton.YesNoCancel, MessageIcon.Warning);

                if (result == MessageResult.No)
                {
                    this.iEzlaService.RemoveEzlaDataByIds(idList);
                    this.iEzlaService.RemoveEzlaDataByIds(itemsForSkip.Select(x => x.Id).ToList());
                    return !this.WaitShow;
                }
                else if (result == MessageResult.Cancel)
                {
                    return false;
                }

                return !this.WaitShow;
                #endregion
            }

            this.iEzlaService.RemoveEzlaDataByIds(itemsForSkip.Select(x => x.Id).ToList());
            return !this.WaitShow;
        }
        #endregion 
        
        /// <summary>
        /// Shows an information box titled with the product name.
        /// </summary>
        public void ShowInfoMessage(string message)
        {
            MessageBoxService.ShowMessage(message, iApplicationInfo.ProductName, MessageButton.OK, MessageIcon.Information);
        }

        #region Destruktor
        /// <summary>
        /// Set by the first Dispose call; it is the only state disposal touches.
        /// </summary>
        private bool disposedValue; // To detect redundant calls

        /// <summary>
        /// Releases nothing. It only sets disposedValue once, so repeated calls do nothing further.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {            
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
    }
}
