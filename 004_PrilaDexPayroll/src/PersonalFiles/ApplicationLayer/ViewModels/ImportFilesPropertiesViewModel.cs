/*
 * Backs a dialog that either creates a personnel document or shows and edits an existing one. The
 * user picks an employee, a document type, a status, a location, an optional group, dates, a
 * description and a list of files, and the result goes to the document manager. Each constructor
 * calls Load once, which resolves services from the Unity container and, for new documents, fills
 * reference lists and defaults from caches. For existing documents, UserControlLoaded later loads
 * the caches, and FillData fills the inputs from the document and from its files held on the
 * server. Almost every edit path ends by assigning HasErrors, whose setter reruns validation and
 * enables or disables sending. File operations keep the signature state of paired signed and
 * unsigned files in step, and they queue server-held files in filesToRemove so that Send deletes
 * them before it updates the document.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Filters;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Cache;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Messages;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles;
using PrilaDex.Payroll.PersonalFiles.LocalDatabase;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Localization = PersonalFilesApi.BusinessModel.Localization;
using System.Windows.Input;
using System.Windows.Threading;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Asks the DevExpress POCO support to provide IDataErrorInfo, so the [Required] annotations on
    /// the properties below are reported as validation errors on the bound controls.
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class ImportFilesPropertiesViewModel : IDisposable
    {
        #region private variables

        /// <summary>
        /// Document being viewed or edited. The edit constructor and FillData set it, and Send
        /// reads its Id and UpdateDate and writes changed fields into it before calling
        /// UpdateDocument.
        /// </summary>
        private PersonalFilesApi.BusinessModel.Document document;
        /// <summary>
        /// Entries already stored on the server that were removed or replaced in the list. Send
        /// passes their Ids to RemoveDocumentFiles, and FillData resets the list.
        /// </summary>
        private List<FileToImport> filesToRemove = new List<FileToImport>();
        private string fileDialogPath;
        /// <summary>
        /// Holds the last validation result. Only the HasErrors setter replaces it, with the value
        /// of ValidationError.
        /// </summary>
        private bool hasError = true;
        /// <summary>
        /// Makes Load run its setup only once, even though every constructor calls it.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Selects the create branch in Send and makes AddSelectedFilesToList mark added files as
        /// New when it is false. The edit constructor clears it before Load, and FillData sets it
        /// again for a document with an empty Guid.
        /// </summary>
        private bool newDocument = true;
        /// <summary>
        /// Section id of the document type selected before the latest change. GetGroupsForEmployee
        /// compares against it to skip refetching groups when the section did not change, and
        /// EmployeeSelection clears it to force a refetch.
        /// </summary>
        private long? selectedDocumentTypeSecionIDBeforeEdit;
        /// <summary>
        /// Backing field for SelectedFile, whose setter also keeps FileIsSelected in step.
        /// </summary>
        private FileToImport selectedFile;
        private DocumentType selectedDocumentType;
        private Group selectedGroupType;
        /// <summary>
        /// Set by Dispose(bool) the first time it runs, so later calls do nothing.
        /// </summary>
        private bool disposedValue;
        /// <summary>
        /// Records field edits that a previous Send did not manage to save. Send starts its change
        /// check from this value and keeps it true while UpdateDocument fails, so a retry still
        /// sends those edits even when no field differs any more.
        /// </summary>
        private bool unsavedChanges;

        #endregion private variables

        #region DI

        /// <summary>
        /// Set once in Load. Send, FillData, EmployeeSelection, ShowErrorMessage and the cache
        /// calls resolve their services from this container.
        /// </summary>
        protected IUnityContainer container; //kontener jednostek

        /// <summary>
        /// Resolved in Load. GetGroupsForEmployee uses it to query the groups that exist for the
        /// selected employee and section.
        /// </summary>
        protected PrilaDex.Payroll.PersonalFiles.Interfaces.IDocumentGroups DocumentGroupsManager;

        #endregion DI

        #region Init

        /// <summary>
        /// Model widoku dla dodawanego dokumentu
        /// </summary>
        /// <param name="Container">Kontener jednostek Unity</param>
        public ImportFilesPropertiesViewModel(IUnityContainer Container)
        {
            // Creates a document with free employee selection. Load has already run with
            // newDocument true, so the caches and defaults are in place. The HasErrors assignment
            // recomputes validation, which fails while no file is listed, so sending starts
            // disabled.
            Load(Container);
            EmployeeSelectionIsEnabled = true;
            HasErrors = true;
        }

        /// <summary>
        /// Model widoku dla dodawanego dokumentu
        /// </summary>
        /// <param name="Container">Kontener jednostek Unity</param>
        /// <param name="employee">Pracownik</param>
        public ImportFilesPropertiesViewModel(IUnityContainer Container, IEmplData employee)
        {
            // Load runs first so that the lists and defaults exist before the employee is fixed.
            Load(Container);
            if (employee != null)
            {
                // Locks the employee chooser because the document must belong to the given
                // employee. No groups are fetched yet because no document type is selected.
                EmployeeSelectionIsEnabled = false;
                SelectedEmployee = employee;
                EmployeeText = employee.DisplayName;
            }
            HasErrors = true;
        }

        /// <summary>
        /// Model widoku dla podglądu i edycji dokumentu
        /// </summary>
        /// <param name="Container">Kontener jednostek Unity</param>
        /// <param name="doc">Dokument</param>
        public ImportFilesPropertiesViewModel(IUnityContainer Container, PersonalFilesApi.BusinessModel.Document doc, bool selectedEmployeeMode)
        {
            // Must be cleared before Load so that Load skips loading caches and defaults.
            // UserControlLoaded does that work later, together with FillData.
            newDocument = false;
            Load(Container);
            document = doc;
            EmployeeSelectionIsEnabled = !selectedEmployeeMode;
            // The value assigned is ignored. Validation still runs and yields an error at this
            // point, because the file list stays empty until FillData fills it.
            HasErrors = false;
        }

        #endregion Init

        /// <summary>
        /// Each access asks the DevExpress service lookup for the message box service, so the
        /// result depends on the view this model is attached to.
        /// </summary>
        protected virtual IMessageBoxService MessageBoxService
        {
            get { return this.GetService<IMessageBoxService>(); }
        }

        /// <summary>
        /// Looked up the same way. AddFiles and ReplaceFile set its title and filter index and then
        /// show it.
        /// </summary>
        protected IOpenFileDialogService OpenFileDialogService
        { get { return this.GetService<IOpenFileDialogService>(); } }

        /// <summary>
        /// Raised only by OnPropertyChanged, and this file calls that only for
        /// ImportFilesDialogInitialDirectory.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        /// <summary>
        /// Lista grup dla pracownika w bazie danych
        /// </summary>
        public virtual ObservableCollection<PersonalFilesApi.BusinessModel.Group> GroupsListFromDatabase { get; set; }

        /// <summary>
        /// Lista sekcji obsługiwanych w programie z bazy danych
        /// </summary>
        public virtual List<PersonalFilesApi.BusinessModel.Section> Sections { get; set; }

        /// <summary>
        /// Zwraca wynik okna
        /// </summary>
        public virtual bool? DialogResult { get; set; }

        /// <summary>
        /// Description/annotation for this document
        /// </summary>
        public virtual string DocumentDescription { get; set; }

        /// <summary>
        /// List of Document Statuses
        /// </summary>
        public virtual List<PersonalFilesApi.BusinessModel.DocumentStatus> DocumentStatus { get; set; }

        /// <summary>
        /// Selected Document Status
        /// </summary>
        [Required]
        public virtual PersonalFilesApi.BusinessModel.DocumentStatus SelectedDocumentStatus { get; set; }

        /// <summary>
        /// List of Document Types
        /// </summary>
        public virtual List<DocumentType> DocumentTypes { get; set; }

        /// <summary>
        /// Selected Document Type
        /// </summary>
        [Required]
        public virtual DocumentType SelectedDocumentType
        {
            // Plain getter. All side effects of choosing a type live in the setter.
            get
            {
                return selectedDocumentType;
            }
            set
            {
                // Captures the outgoing type's section before it is overwritten. For example,
                // switching from a type in section 5 to another type in section 5 makes
                // GetGroupsForEmployee return early and keep the current groups, while switching
                // to section 7 refetches the groups and clears the chosen group.
                selectedDocumentTypeSecionIDBeforeEdit = (selectedDocumentType == null) ? (long?)null : selectedDocumentType.SectionId;
                selectedDocumentType = value;
                // Runs after the new value is stored, because the group query reads
                // SelectedDocumentType.SectionId.
                GetGroupsForEmployee();
                // The type affects both TypeError and GroupsError, so validation is recomputed.
                HasErrors = true;
            }
        }

        /// <summary>
        /// Lista grup dla pracownika
        /// </summary>
        public virtual ObservableCollection<Group> GroupsList { get; set; }

        /// <summary>
        /// Wybrana grupa
        /// </summary>
        public virtual Group SelectedGroupType
        {
            get
            {
                return selectedGroupType;
            }
            set
            {
                // A group can be mandatory depending on the section, so each change reruns
                // validation.
                selectedGroupType = value;
                HasErrors = true;
            }
        }

        /// <summary>
        /// Employee
        /// </summary>
        public virtual bool EmployeeSelectionIsEnabled { get; set; }

        /// <summary>
        /// Nazwa wybranego pracownika
        /// </summary>
        [Required]
        public virtual string EmployeeText { get; set; }

        /// <summary>
        /// Expiry date for this document
        /// </summary>
        public virtual DateTime? ExpiryDate { get; set; }

        /// <summary>
        /// Date of the source/print creation
        /// </summary>
        public virtual DateTime? DocumentSourceDate { get; set; }

        /// <summary>
        /// Is some file selected
        /// </summary>
        public virtual bool FileIsSelected { get; set; }

        /// <summary>
        /// Files to import
        /// </summary>
        public virtual ObservableCollection<IFileToImport> FilesToImport { get; set; }

        /// <summary>
        /// Flag indicating, that files to import list containes some items.
        /// </summary>
        public virtual bool AnyFilesToImportAdded
        {
            get
            {
                // When FilesToImport is null, the null-conditional yields a null count, and the
                // comparison with 0 is false.
                return this.FilesToImport?.Count > 0;
            }
        }

        /// <summary>
        /// Metoda wymuszająca pokazanie błędów w kontrolkach
        /// </summary>
        public virtual Action<bool> ForceShowErrors { get; set; }

        /// <summary>
        /// Error notification
        /// </summary>
        public virtual bool HasErrors
        {
            // Returns the result of the latest validation. Callers should read it only after some
            // assignment has triggered a recompute.
            get { return hasError; }
            set
            {
                // The assigned value is discarded. Both HasErrors = true and HasErrors = false
                // simply mean "revalidate now", and the result also drives the send button.
                hasError = ValidationError();
                SendButtonIsEnabled = !hasError;
            }
        }

        /// <summary>
        /// Show loader panel. Block user actions in active window
        /// </summary>
        public virtual bool WaitShow { get; set; }

        /// <summary>
        /// Lokalizacja ostatnio wybranego pliku do importu
        /// </summary>
        public virtual string ImportFilesDialogInitialDirectory
        {
            get { return fileDialogPath; }
            set
            {
                // Notifies through the hand-written PropertyChanged event, unlike the other
                // properties.
                fileDialogPath = value;
                OnPropertyChanged("ImportFilesDialogInitialDirectory");
            }
        }

        /// <summary>
        /// Czy zezwolono na możliwość edycji grupy
        /// </summary>
        public virtual bool CanEditGroups => this.SelectedEmployee != null && this.SelectedDocumentType != null;

        /// <summary>
        /// Informacja czy można dodać wiele plików przez MVVM.
        /// </summary>
        public virtual bool Multiselect
        {
            // Set to true by AddFiles and to false by ReplaceFile just before the file dialog is
            // shown.
            get;
            set;
        }

        /// <summary>
        /// Pracownik wybrany do dodania dodawanego dokumentu
        /// </summary>
        [Required]
        public virtual IEmplData SelectedEmployee { get; set; }

        /// <summary>
        /// Entry highlighted in the file list. PreviewFile, RemoveFile and ReplaceFile all act on
        /// it.
        /// </summary>
        public virtual FileToImport SelectedFile
        {
            get { return selectedFile; }
            set
            {
                selectedFile = value;
                FileIsSelected = selectedFile != null;
            }
        }

        /// <summary>
        /// Filled from LocalizationsCache. FillData looks up the document's localization id here.
        /// </summary>
        public virtual List<Localization> Localizations { get; set; }
        /// <summary>
        /// Its Id goes into SendAndReturnDocument (0 when it is null) and into the LocalizationId
        /// comparison in Send.
        /// </summary>
        public virtual Localization SelectedLocalization { get; set; }

        /// <summary>
        /// Only the HasErrors setter writes it. ManageKeyDown checks it before Ctrl+S calls Send.
        /// </summary>
        public virtual bool SendButtonIsEnabled { get; set; }

        #endregion Properties

        #region HasErrors methods and properties

        private bool EmployeeError()
        {
            // The employee is always required, whether it was preset, chosen or rebuilt by
            // FillData.
            return SelectedEmployee == null;
        }

        private bool FilesError()
        {
            // A null collection and an empty one are both an error, so a document cannot be saved
            // without files.
            return FilesToImport == null || FilesToImport.Count == 0;
        }

        private bool StatusError()
        {
            return SelectedDocumentStatus == null;
        }

        private bool TypeError()
        {
            return SelectedDocumentType == null;
        }

        private bool GroupsError()
        {
            // A group is mandatory only when the selected type's section name, upper-cased, equals
            // "D". For example, a section named "d" with no group selected is an error, while any
            // other section name passes without a group.
            if (SelectedDocumentType?.Section?.Name?.ToUpper() == "D" && SelectedGroupType == null)
            {
                return true;
            }
            return false;
        }

        private bool ValidationError()
        {
            // Short-circuits in the order shown. The result is true if any single check reports an
            // error.
            return FilesError() || TypeError() || StatusError() || EmployeeError() || GroupsError();
        }

        #endregion HasErrors methods and properties

        /// <summary>
        /// Fill all inputs with data
        /// </summary>
        /// <param name="doc"></param>
        private void FillData(PersonalFilesApi.BusinessModel.Document doc)
        {
            // A null document leaves all inputs unchanged.
            if (doc == null)
            {
                return;
            }

            // All updates to bound properties and collections are wrapped in one action so that
            // they run on the WPF dispatcher rather than the calling thread.
            Action action = () =>
            {
                try
                {
                    document = doc;

                    // A document with an empty Guid has no server counterpart, so it switches to
                    // create mode and Send will create it instead of updating it.
                    if (doc.Id.Equals(Guid.Empty))
                    {
                        newDocument = true;
                    }

                    //pull files
                    if (!doc.Id.Equals(Guid.Empty))
                    {
                        var docs = new List<DocumentFile>();
                        // Fetches the document's files from the server by id. Each one becomes a
                        // FileToImport with File bytes set and Path set to the bare name, and a
                        // non-null File is what later code uses to recognise server-held entries.
                        docs = container.Resolve<Interfaces.IDocumentManager>().GetDocumentFiles(doc.Id.ToString());
                        // Clearing first lets FillData run again, after Send offers to reload the
                        // server copy, without duplicating entries.
                        FilesToImport.Clear();

                        foreach (var file in docs)
                        {
                            var fileToImport = new FileToImport();
                            fileToImport.Name = file.Name;
                            fileToImport.Id = file.Id;
                            fileToImport.File = file.File;
                            fileToImport.Path = file.Name;
                            fileToImport.IsSigned = file.IsSigned;
                            fileToImport.SignedDate = file.SignedDate;
                            fileToImport.NameOfSignedFile = file.NameOfSignedFile;

                            FilesToImport.Add(fileToImport);
                        }
                    }

                    //fill data to controls
                    if (doc.DocumentStatus != null)
                    {
                        // Prefers the status object embedded in the document. Otherwise it looks
                        // up DocumentStatusId in the cached list and falls back to the cached
                        // default when the id is unknown.
                        SelectedDocumentStatus = doc.DocumentStatus;
                    }
                    else
                    {
                        SelectedDocumentStatus = this.DocumentStatus.Find(x => x.Id == doc.DocumentStatusId);
                        if (SelectedDocumentStatus == null)
                        {
                            SelectedDocumentStatus = DocumentStatusCache.GetDefaultDocumentStatus(this.container);
                        }
                    }

                    if (doc.DocumentTypeId.HasValue)
                    {
                        // Find gives null for an unknown type id. The setter also calls
                        // GetGroupsForEmployee, and on the first fill no employee is set yet, so
                        // that call only clears the group list.
                        SelectedDocumentType = this.DocumentTypes.Find(x => x.Id == doc.DocumentTypeId);

                        // Uses the DevExpress RaisePropertyChanged extension so that the view
                        // picks up the value assigned from code.
                        this.RaisePropertyChanged(x => x.SelectedDocumentType);
                    }

                    ExpiryDate = doc.ExpiryDate;
                    DocumentSourceDate = doc.IssueDate;
                    DocumentDescription = doc.Description;

                    // Same rule as the status: the embedded object first, then the id lookup in
                    // Localizations, then the cached default.
                    if (doc.Localization != null)
                    {
                        SelectedLocalization = doc.Localization;
                    }
                    else
                    {
                        SelectedLocalization = Localizations.Find(x => x.Id == doc.LocalizationId);
                        if (SelectedLocalization == null)
                        {
                            SelectedLocalization = LocalizationsCache.GetDefaultLocalization(this.container);
                        }
                    }

                    //fill employee
                    var employeeTemp = new EmplData();
                    // Rebuilds an employee object from the document's own employee data, so no
                    // separate employee lookup is needed.
                    employeeTemp.id = doc.Employee.ExternalId;
                    employeeTemp.Pesel = doc.Employee.PESEL;
                    employeeTemp.Name1 = doc.Employee.Name;
                    employeeTemp.Name2 = doc.Employee.SecondName;
                    employeeTemp.Surname = doc.Employee.SurName;
                    employeeTemp.IdentityDocumentNumber = doc.Employee.IdentityDocumentNumber;
                    employeeTemp.IdentityDocumentType = (int)doc.Employee.IdentityDocumentType;
                    employeeTemp.Flags = 1024;
                    // The display text is the surname, a space and the first name, the same format
                    // that EmployeeSelection uses.
                    employeeTemp.DisplayName = $"{employeeTemp.Surname} {employeeTemp.Name1}";
                    EmployeeText = employeeTemp.DisplayName;
                    // Keeps the chooser enabled only for a document not yet on the server, and
                    // only if it was enabled before.
                    EmployeeSelectionIsEnabled = doc.Id.Equals(Guid.Empty) && EmployeeSelectionIsEnabled;
                    SelectedEmployee = employeeTemp;
                    // Called again now that the employee and the type are both set, so the groups
                    // can actually be queried before the saved group is matched.
                    GetGroupsForEmployee();
                    if (doc.GroupId != null)
                    {
                        // Matches the saved GroupId in the freshly fetched list. It yields null
                        // when the group is not among the employee's groups for that section.
                        SelectedGroupType = GroupsList.FirstOrDefault(x => x.Id == doc.GroupId);
                        this.RaisePropertyChanged(x => x.SelectedGroupType);
                    }

                    // A reload discards any server files queued for removal in the earlier editing
                    // session.
                    filesToRemove = new List<FileToImport>();
                    HasErrors = false;
                }
                catch (Exception ex)
                {
                    // Any failure shows an error message and leaves the inputs partly filled.
                    ShowErrorMessage("Odczyt danych z e-Teczki nie powiódł się");
                }
            };

            // When the loader is already showing, as it is when Send calls this from its
            // background task, the action runs synchronously through Invoke. Otherwise the loader
            // is shown, the action is queued with BeginInvoke from a task, and a continuation
            // hides the loader and revalidates.
            if (WaitShow)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.DataBind, action);
            }
            else
            {
                WaitShow = true;
                Task.Factory.StartNew(() => { System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, action); })
                    .ContinueWith(t =>
                    {
                        WaitShow = false;
                        HasErrors = true;
                    });
            }
        }

        /// <summary>
        /// Get data from cache
        /// </summary>
        private void GetDateFromCache()
        {
            try
            {
                // Document types are sorted by name for display. The status, localization and
                // section lists keep the order the caches return.
                DocumentTypes = DocumentTypesCache.Get(container).OrderBy(x => x.Name).ToList();
                DocumentStatus = DocumentStatusCache.Get(container);
                Localizations = LocalizationsCache.Get(container);
                Sections = SectionsCache.Get(container);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fill input of the dialog with creation date of the oldest file structure in the input list.
        /// </summary>
        private void SetDataSourceFromFiles()
        {
            // Starts from the current time and keeps the earliest creation time among local files.
            // For example, files created three days and ten days ago give ten days ago, and an
            // empty list gives now.
            DateTime fileDate = DateTime.Now;
            try
            {
                if (FilesToImport?.Count > 0)
                {
                    foreach (var toImport in FilesToImport)
                    {
                        // Only entries without in-memory bytes and with an existing path count, so
                        // files held on the server never affect the date.
                        if (toImport.File == null && System.IO.File.Exists(toImport.Path))
                        {
                            DateTime fileCreationDate = System.IO.File.GetCreationTime(toImport.Path);
                            if (fileCreationDate < fileDate)
                            {
                                fileDate = fileCreationDate;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Always runs, even after an exception, so adding, removing or replacing a file
            // overwrites any date the user typed.
            DocumentSourceDate = fileDate;
        }

        /// <summary>
        /// Get groups for employee from Database
        /// </summary>
        private void GetGroupsForEmployee()
        {
            try
            {
                // Without an employee, a type or a section there is nothing to query. The list is
                // emptied, the chosen group is cleared, and the view is told that group editing
                // may have changed.
                if (SelectedEmployee == null || SelectedDocumentType == null || SelectedDocumentType.SectionId == null)
                {
                    GroupsList = new ObservableCollection<Group>();
                    SelectedGroupType = null;
                    this.RaisePropertyChanged(x => x.SelectedGroupType);
                    this.RaisePropertyChanged(x => x.CanEditGroups);
                    return;
                }

                //Prevent calling this method when selecting employee after Document type was reseted to null - from 'Business rules' class.
                //Aviod another group fetch when user selects the employee and after that selects Document type from combobox taht keeps null as on of it's possible values (Edit view models).
                if (SelectedDocumentType.SectionId == selectedDocumentTypeSecionIDBeforeEdit)
                {
                    return;
                }

                // Restricts the query to exactly one employee and one section.
                var filter = new GroupFilter
                {
                    EmployeeExternalId = new List<int> { SelectedEmployee.id },
                    SectionIds = new List<long> { SelectedDocumentType.SectionId.Value }
                };
                // The manager's result with this filter becomes the group list, sorted by name.
                this.GroupsList = new ObservableCollection<Group>(this.DocumentGroupsManager.GetAllLocalizations(filter).OrderBy(x => x.Name));

                if (GroupsList?.Count > 0)
                {
                    // Attaches the matching cached Section object to every fetched group. Groups
                    // are left without one when the section is not among the cached sections.
                    foreach (var group in GroupsList)
                    {
                        var section = Sections.FirstOrDefault(x => x.Id == SelectedDocumentType.SectionId);
                        if (section != null)
                        {
                            group.Section = section;
                        }
                    }
                }

                // Kept as a baseline copy. AddNewGroup rebuilds GroupsList from it, so the list
                // holds at most one group that has not been saved yet.
                this.GroupsListFromDatabase = new ObservableCollection<Group>(this.GroupsList);

                this.RaisePropertyChanged(x => x.CanEditGroups);

                // Any earlier choice may belong to another section or employee, so the selection
                // is cleared after each refetch. The setter then reruns validation.
                SelectedGroupType = null;
                this.RaisePropertyChanged(x => x.SelectedGroupType);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Add new group to list and select it for this document
        /// </summary>
        /// <param name="e">Editor arguments</param>
        public void AddNewGroup(DevExpress.Xpf.Editors.ProcessNewValueEventArgs e)
        {
            // Takes the text typed into the editable group box and either selects an existing
            // group or creates an unsaved one.
            Action action = () =>
            {
                // Restores the list as fetched, dropping any group typed earlier but not saved.
                GroupsList = new ObservableCollection<Group>(GroupsListFromDatabase);

                if (SelectedEmployee == null || SelectedDocumentType == null)
                {
                    return;
                }

                // Compares names case-insensitively through ToLower, so typing "contracts" selects
                // an existing "Contracts" instead of creating a duplicate.
                var existGroup = GroupsList.FirstOrDefault(x => x.Name.ToLower() == e.DisplayText.ToLower());

                if (existGroup == null)
                {
                    // The new group exists only in memory, tied to the employee id and the type's
                    // section. It reaches the server only as the SelectedGroupType that Send
                    // passes along.
                    Group selectedGroup = new Group()
                    {
                        Name = e.DisplayText,
                        ExternalEmployeeId = SelectedEmployee.id
                    };
                    var section = Sections.FirstOrDefault(x => x.Id == SelectedDocumentType.SectionId);
                    if (section != null)
                    {
                        selectedGroup.Section = section;
                    }
                    selectedGroup.SectionId = SelectedDocumentType.SectionId;

                    GroupsList.Add(selectedGroup);
                    SelectedGroupType = selectedGroup;
                }
                else
                {
                    SelectedGroupType = existGroup;
                }

                this.RaisePropertyChanged(x => x.SelectedGroupType);
            };

            // Same dispatch pattern as FillData: synchronous while the loader shows, otherwise
            // queued with the loader shown.
            if (WaitShow)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.DataBind, action);
            }
            else
            {
                WaitShow = true;
                Task.Factory.StartNew(() => { System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, action); })
                    .ContinueWith(t =>
                    {
                        WaitShow = false;
                        HasErrors = true;
                    });
            }
        }

        /// <summary>
        /// Get defult status and localization
        /// </summary>
        private void GetDefultData()
        {
            try
            {
                // Preselects the cached default status and localization for a new document. A
                // failure leaves both selections empty.
                SelectedDocumentStatus = DocumentStatusCache.GetDefaultDocumentStatus(this.container);
                SelectedLocalization = LocalizationsCache.GetDefaultLocalization(this.container);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Initialise viewmodel
        /// </summary>
        /// <param name="Container"></param>
        private void Load(IUnityContainer Container)
        {
            // Order matters: the group manager and the collections must exist before the cache
            // loading, defaults and group query that follow read them.
            if (!loaded)
            {
                container = Container;
                this.DocumentGroupsManager = this.container.Resolve<Interfaces.IDocumentGroups>();

                FilesToImport = new ObservableCollection<IFileToImport>();
                GroupsList = new ObservableCollection<Group>();

                if (newDocument)
                {
                    GetDateFromCache();
                    GetDefultData();
                    // No type is selected yet, so this only starts with an empty group list and
                    // cleared selection.
                    GetGroupsForEmployee();
                    // The file list is empty, so this sets the source date to the current time.
                    SetDataSourceFromFiles();
                }

                loaded = true;
            }
        }

        private void SetFileBrowserPath()
        {
            // Starts the file dialog in the configured import folder and falls back to the user's
            // personal documents folder when the setting is empty.
            string importFilesDirectory = Settings.Default.ImportFilesInitialDirectory;

            if (string.IsNullOrEmpty(importFilesDirectory))
            {
                importFilesDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            // Goes through the property setter so that PropertyChanged reaches the view.
            ImportFilesDialogInitialDirectory = importFilesDirectory;
        }

        /// <summary>
        /// Otwiera okno z wyborem plików i dodaje je do listy do importu (MVVM)
        /// </summary>
        public void AddFiles()
        {
            Multiselect = true;
            SetFileBrowserPath();
            OpenFileDialogService.Title = Resources.ImportFilesBrowserTitle;
            OpenFileDialogService.FilterIndex = 1;

            // A cancelled dialog returns before anything changes, so neither validation nor the
            // source date is touched.
            if (!OpenFileDialogService.ShowDialog())
            {
                return;
            }

            var selectedFiles = OpenFileDialogService.Files;
            AddSelectedFilesToList(selectedFiles);

            // Validation runs before the date is recomputed. Both follow every change to the list.
            HasErrors = true;
            SetDataSourceFromFiles();
        }

        /// <summary>
        /// Otwiera okno z wyborem plików i dodaje je do listy do importu (CodeBehind)
        /// </summary>
        public void AddSelectedFiles(string[] selectedFiles)
        {
            // A null array adds nothing, but validation and the source date are still refreshed.
            if (selectedFiles != null)
            {
                List<IFileInfo> toAdd = new List<IFileInfo>();
                foreach (string path in selectedFiles)
                {
                    // Wraps each path so that command-line or drop input goes through the same
                    // list logic as files picked in the dialog.
                    FileInfoWrapper info = FileInfoWrapper.Create(path);
                    toAdd.Add(info);
                }
                AddSelectedFilesToList(toAdd);
            }

            HasErrors = true;
            SetDataSourceFromFiles();
        }

        private void AddSelectedFilesToList(IEnumerable<IFileInfo> selectedFiles)
        {
            // Adds the files in name order and builds each path as the directory, a backslash and
            // the name.
            foreach (var item in selectedFiles.OrderBy(x => x.Name))
            {
                var path = $"{item.DirectoryName}\\{item.Name}";
                var toImport = FilesToImport.Where(x => x.Path == path);
                // Skips a file whose built path is already listed. The string comparison is exact,
                // so paths that differ only in letter case are both added.
                if (toImport == null || toImport.Count() == 0)
                {
                    FileToImport fileToImport = new FileToImport();
                    fileToImport.Name = item.Name;
                    fileToImport.Path = $"{item.DirectoryName}\\{item.Name}";
                    // In edit mode, newly picked files are marked New to tell them apart from
                    // files loaded from the server.
                    if (!newDocument) fileToImport.New = true;
                    // Reads the signature info before pairing, because the pairing below depends
                    // on IsSigned and NameOfSignedFile.
                    ValidSigned(fileToImport);

                    //if import file is signed, then set sign missing in the signed file
                    if (!String.IsNullOrEmpty(fileToImport.NameOfSignedFile))
                    {
                        var flaggedFile = FilesToImport.FirstOrDefault(x => x.Name == fileToImport.NameOfSignedFile);
                        if (flaggedFile != null)
                        {
                            if (flaggedFile.IsSigned != fileToImport.IsSigned || flaggedFile.SignedDate != fileToImport.SignedDate)
                            {
                                flaggedFile.IsSigned = fileToImport.IsSigned;
                                flaggedFile.SignedDate = fileToImport.SignedDate;
                                flaggedFile.ToReplace = true;
                            }
                        }
                    }

                    //if main previous file was missing in signed, then set sign in the signed file
                    else if (!fileToImport.IsSigned)
                    {
                        var flaggedFile = FilesToImport.FirstOrDefault(x => x.NameOfSignedFile == fileToImport.Name);
                        if (flaggedFile != null)
                        {
                            if (fileToImport.IsSigned != flaggedFile.IsSigned || fileToImport.SignedDate != flaggedFile.SignedDate)
                            {
                                fileToImport.IsSigned = flaggedFile.IsSigned;
                                fileToImport.SignedDate = flaggedFile.SignedDate;
                                fileToImport.ToReplace = true;
                            }
                        }
                    }

                    FilesToImport.Add(fileToImport);
                }
            }
        }

        private void ValidSigned(FileToImport fileToImport)
        {
            if (fileToImport != null)
            {
                // Reads the signature details from the file at the entry's path. SignedDate keeps
                // only the DateTime part of the value, or stays null. A null entry is ignored.
                var sc = new SignedClass(fileToImport.Path);
                fileToImport.IsSigned = sc.IsSignedFile;
                fileToImport.SignedDate = sc.SignedDate?.DateTime;
                fileToImport.NameOfSignedFile = sc.NameOfSignedFile;
            }
        }

        /// <summary>
        /// Canel edit or add document
        /// </summary>
        public void Cancel()
        {
            // Reports cancellation through DialogResult. Nothing is sent and nothing is queued for
            // removal.
            DialogResult = false;
        }

        /// <summary>
        /// Show a window with selecting an employee
        /// </summary>
        public void EmployeeSelection()
        {
            // Opens the employee chooser. A null result means nothing was chosen, and the current
            // employee is kept.
            var selectedEmployee = container.Resolve<ICppEmployeeMgr>().ShowWindowChooseOne();

            if (selectedEmployee != null)
            {
                SelectedEmployee = selectedEmployee;
                EmployeeText = $"{selectedEmployee.Surname} {selectedEmployee.Name1}";
                // Clears the remembered section so that the following group query always runs for
                // the new employee, even when the section has not changed.
                selectedDocumentTypeSecionIDBeforeEdit = null;
                GetGroupsForEmployee();
            }

            // Runs whether or not an employee was chosen.
            HasErrors = true;
        }

        /// <summary>
        /// Open file in shell
        /// </summary>
        public void PreviewFile()
        {
            try
            {
                if (SelectedFile == null)
                {
                    return;
                }

                // An entry without bytes is a local file. It is opened only if it still exists on
                // disk, by passing its path to Process.Start.
                if (SelectedFile.File == null)
                {
                    if (!System.IO.File.Exists(SelectedFile.Path))
                    {
                        return;
                    }
                    Process.Start(SelectedFile.Path);
                }
                else
                {
                    //create temp directory
                    string path = $"{Path.GetTempPath()}\\{Guid.NewGuid()}";
                    Directory.CreateDirectory(path);
                    if (!Directory.Exists(path))
                    {
                        path = $"{Environment.GetEnvironmentVariable("tmp")}\\{Guid.NewGuid()}";
                    }

                    if (Directory.Exists(path))
                    {
                        // Keeps the entry's own file name so that the program started for it is
                        // chosen by the real extension.
                        path += $"\\{SelectedFile.Name}";
                        System.IO.File.WriteAllBytes(path, SelectedFile.File);

                        if (System.IO.File.Exists(path))
                        {
                            Process.Start(path);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while writing or starting the file shows a single error message.
                ShowErrorMessage("Podgląd pliku nie jest możliwy.");
                return;
            }
        }

        /// <summary>
        /// Remove file from FileToImport List
        /// </summary>
        public void RemoveFile()
        {
            if (SelectedFile == null)
            {
                return;
            }

            // Removing a signature file resets the file it signed. That file loses its sign state
            // and is flagged ToReplace so that Send uploads it again.
            if (SelectedFile.isSigned && !String.IsNullOrEmpty(SelectedFile.NameOfSignedFile))
            {
                var flaggedFile = FilesToImport.FirstOrDefault(x => x.Name == SelectedFile.NameOfSignedFile);
                if (flaggedFile != null && flaggedFile.IsSigned)
                {
                    flaggedFile.IsSigned = false;
                    flaggedFile.SignedDate = null;
                    flaggedFile.ToReplace = true;
                }
            }

            // A local-only entry is simply dropped. An entry with bytes is on the server, so it is
            // also queued in filesToRemove to be deleted when Send runs.
            if (SelectedFile.File == null)
            {
                FilesToImport.Remove(SelectedFile);
            }
            else
            {
                filesToRemove.Add(SelectedFile);
                FilesToImport.Remove(SelectedFile);
            }
            // Revalidates, since an empty list blocks sending, and recomputes the source date from
            // the remaining files.
            HasErrors = true;
            SetDataSourceFromFiles();
        }

        /// <summary>
        /// Change file for FileToImport List
        /// </summary>
        public void ReplaceFile()
        {
            // Expects SelectedFile to be set. The keyboard shortcut only calls this when
            // FileIsSelected is true, and only a single file can be chosen.
            Multiselect = false;
            SetFileBrowserPath();
            OpenFileDialogService.Title = "Zamień pliki";
            OpenFileDialogService.FilterIndex = 1;

            if (!OpenFileDialogService.ShowDialog())
            {
                return;
            }
            var selectedFiles = OpenFileDialogService.Files;
            // Builds a fresh entry for the chosen file. The selected entry is later removed and
            // this one takes its place.
            FileToImport fileToImport = new FileToImport();
            foreach (var item in selectedFiles)
            {
                var path = $"{item.DirectoryName}\\{item.Name}";
                foreach (var file in FilesToImport)
                {
                    // The entry whose path equals the selected file's path gives the fresh entry
                    // the chosen path and name.
                    if (file.Path == SelectedFile.Path)
                    {
                        fileToImport.Path = $"{item.DirectoryName}\\{item.Name}";
                        fileToImport.Name = item.Name;
                    }
                    // Any entry whose Id equals the selected file's Id, while differing from the
                    // fresh entry's Id, is queued in filesToRemove, pointed at the chosen file and
                    // flagged ToReplace.
                    if (file.Id != fileToImport.Id)
                    {
                        if (file.Id == SelectedFile.Id)
                        {
                            filesToRemove.Add(SelectedFile);
                            file.Path = $"{item.DirectoryName}\\{item.Name}";
                            file.Name = item.Name;
                            file.ToReplace = true;
                        }
                    }
                }
            }

            // When the replaced file was a signature, the file it signed loses its sign state and
            // is flagged ToReplace, as in RemoveFile.
            if (SelectedFile.isSigned && !String.IsNullOrEmpty(SelectedFile.NameOfSignedFile))
            {
                var flaggedFile = FilesToImport.FirstOrDefault(x => x.Name == SelectedFile.NameOfSignedFile);
                if (flaggedFile != null)
                {
                    flaggedFile.IsSigned = false;
                    flaggedFile.SignedDate = null;
                    flaggedFile.ToReplace = true;
                }
            }

            // Removes the old entry, reads the new file's signature, appends the new entry and
            // selects it, in that order, so that the pairing check below sees the new entry's
            // values.
            FilesToImport.Remove(SelectedFile);

            ValidSigned(fileToImport);
            FilesToImport.Add(fileToImport);
            SelectedFile = fileToImport;

            //if import file is signed, then set sign missing in the signed file
            if (SelectedFile.isSigned && !String.IsNullOrEmpty(SelectedFile.NameOfSignedFile))
            {
                var flaggedFile = FilesToImport.FirstOrDefault(x => x.Name == SelectedFile.NameOfSignedFile);
                if (flaggedFile != null && (flaggedFile.IsSigned != SelectedFile.IsSigned || flaggedFile.SignedDate != SelectedFile.SignedDate))
                {
                    flaggedFile.IsSigned = SelectedFile.IsSigned;
                    flaggedFile.SignedDate = SelectedFile.SignedDate;
                    flaggedFile.ToReplace = true;
                }
            }

            // The list changed, so validation and the source date are refreshed.
            HasErrors = true;
            SetDataSourceFromFiles();
        }

        /// <summary>
        /// Save document to api
        /// </summary>
        public void Send()
        {
            // Shows the loader and saves on a background task. The continuation hides the loader
            // and revalidates whatever the outcome.
            WaitShow = true;
            bool needRefreshDocument = false;
            Task.Factory
                .StartNew(() =>
                {
                    var manager = container.Resolve<Interfaces.IDocumentManager>();
                    bool result = false;

                    try
                    {
                        if (newDocument)
                        {
                            // Create mode hands every input to SendAndReturnDocument in one call
                            // and passes a localization id of 0 when none is selected. A non-null
                            // returned document means success.
                            var resultDoc = manager.SendAndReturnDocument(SelectedEmployee, SelectedGroupType,
                                null, DocumentSourceDate, SelectedDocumentType.Id, SelectedDocumentStatus.Id, FilesToImport.ToList(), true, DocumentDescription,
                                ExpiryDate, (SelectedLocalization != null) ? (long?)SelectedLocalization.Id : 0);
                            result = resultDoc != null;

                            if (result)
                            {
                                // Broadcasts the created document through the DevExpress messenger
                                // as an AddDocument message.
                                Messenger.Default.Send(new EntityMessage<PersonalFilesApi.BusinessModel.Document>(resultDoc, EntityMessageType.AddDocument));
                            }
                        }
                        else
                        {
                            // Edit mode first fetches the current server copy. A missing copy
                            // aborts with an error.
                            var serverDoc = manager.GetDocument(document.Id);

                            if (serverDoc == null)
                            {
                                ShowErrorMessage($"Zapis dokumentu do e-Teczki nie powiódł się.{Environment.NewLine}Dokument może już nie istnieć w e-Teczce.");
                                return;
                            }

                            // A different UpdateDate means someone else changed the document. The
                            // question is asked on the UI thread with a synchronous Invoke, so
                            // needRefreshDocument is set before it is checked. Nothing is saved in
                            // this case, and on Yes the form is refilled from the server copy.
                            if (document.UpdateDate != serverDoc.UpdateDate)
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                {
                                    IApplicationInfo applicationInfo = container.Resolve<IApplicationInfo>();

                                    if (MessageBoxService.ShowMessage("Dokument na serwerze e-Teczki został zmieniony przez innego użytkownika.\nCzy chcesz pobrać aktualne dane?",
                                        "Błąd zapisu dokumentu", MessageButton.YesNo, MessageIcon.Warning) == MessageResult.Yes)
                                    {
                                        needRefreshDocument = true;
                                    }
                                }));

                                if (needRefreshDocument)
                                {
                                    // WaitShow is true here, so FillData runs its work
                                    // synchronously on the dispatcher.
                                    FillData(serverDoc);
                                }

                                return;
                            }

                            {
                                // Starts from the edits left unsaved by an earlier attempt and
                                // then compares each input with the document, copying every
                                // difference into it.
                                bool hasChange = unsavedChanges;

                                if (document.DocumentStatusId != SelectedDocumentStatus.Id)
                                {
                                    document.DocumentStatusId = SelectedDocumentStatus.Id;
                                    hasChange = true;
                                }

                                if (document.ExpiryDate != ExpiryDate)
                                {
                                    document.ExpiryDate = ExpiryDate;
                                    hasChange = true;
                                }

                                if (document.IssueDate != DocumentSourceDate)
                                {
                                    document.IssueDate = DocumentSourceDate;
                                    hasChange = true;
                                }

                                // Uses null-conditional access so that clearing the group sets
                                // both GroupId and Group to null.
                                if (document.GroupId != SelectedGroupType?.Id)
                                {
                                    document.GroupId = SelectedGroupType?.Id;
                                    document.Group = SelectedGroupType;
                                    hasChange = true;
                                }

                                if (document.Description != DocumentDescription)
                                {
                                    document.Description = DocumentDescription;
                                    hasChange = true;
                                }

                                if (document.LocalizationId != SelectedLocalization.Id)
                                {
                                    document.LocalizationId = SelectedLocalization.Id;
                                    hasChange = true;
                                }

                                // Compares the document's DocumentType property with the selected
                                // type rather than comparing ids, and stores only the id when they
                                // differ.
                                if (document.DocumentType != SelectedDocumentType)
                                {
                                    document.DocumentTypeId = SelectedDocumentType.Id;
                                    hasChange = true;
                                }
                                // Stored before the file checks below can return early, so edits
                                // copied into the document are still treated as pending on the
                                // next attempt.
                                unsavedChanges = hasChange;

                                //get source data
                                Dictionary<string, byte[]> filesInList = new Dictionary<string, byte[]>();
                                foreach (var x in FilesToImport)
                                {
                                    if (x.Path != null && System.IO.File.Exists(x.Path))
                                    {
                                        if (filesInList.ContainsKey(System.IO.Path.GetFileName(x.Path)))
                                        {
                                            ShowErrorMessage($"Nie można dodawać kilku plików o tej samej nazwie.\r\n" +
                                                $"Zapis dokumentu do e-Teczki nie powiódł się.");
                                            result = false;
                                            return;
                                        }

                                        filesInList.Add(System.IO.Path.GetFileName(x.Path), System.IO.File.ReadAllBytes(x.Path));
                                    }
                                    else if (x.File != null)
                                    {
                                        if (filesInList.ContainsKey(x.Name))
                                        {
                                            ShowErrorMessage($"Nie można dodawać kilku plików o tej samej nazwie.\r\n" +
                                                $"Zapis dokumentu do e-Teczki nie powiódł się.");
                                            result = false;
                                            return;
                                        }

                                        filesInList.Add(x.Name, x.File);
                                    }
                                }

                                // Rebuilt so that it carries only the files to upload, not every
                                // file of the document.
                                document.DocumentFiles = new List<DocumentFile>();

                                //add new files
                                foreach (var x in FilesToImport)
                                {
                                    DocumentFile tmp = new DocumentFile();
                                    // Local files are read from disk and sent without an Id, so
                                    // they are added as new files.
                                    if (x.File == null && System.IO.File.Exists(x.Path))
                                    {
                                        tmp.Name = System.IO.Path.GetFileName(x.Path);
                                        tmp.File = System.IO.File.ReadAllBytes(x.Path);
                                        tmp.IsSigned = x.IsSigned;
                                        tmp.SignedDate = x.SignedDate;
                                        tmp.NameOfSignedFile = x.NameOfSignedFile;
                                        document.DocumentFiles.Add(tmp);
                                    }
                                    //When file was changed
                                    else if (x.ToReplace == true && System.IO.File.Exists(x.Path) == false && x.File != null)
                                    {
                                        tmp.Id = x.Id;
                                        tmp.Name = x.Name;
                                        tmp.File = x.File;
                                        tmp.IsSigned = x.IsSigned;
                                        tmp.SignedDate = x.SignedDate;
                                        tmp.NameOfSignedFile = x.NameOfSignedFile;
                                        document.DocumentFiles.Add(tmp);
                                    }
                                }

                                //remove flaged files
                                var ids = new List<string>();
                                foreach (var flaggedFile in filesToRemove)
                                {
                                    ids.Add(flaggedFile.Id.ToString());
                                }
                                // Queued server files are deleted before the update call.
                                if (ids.Count > 0)
                                {
                                    result = manager.RemoveDocumentFiles(ids);
                                }

                                // Any file to upload counts as a change, even when no field
                                // differs.
                                if (document.DocumentFiles.Count > 0)
                                {
                                    hasChange = true;
                                }

                                // An empty expiry date is sent as DateTime.MaxValue only when the
                                // server copy also has none or already has MaxValue. When the
                                // server copy holds a real date, the null is left as it is.
                                if (document.ExpiryDate == null)
                                {
                                    if (serverDoc.ExpiryDate == null || serverDoc.ExpiryDate == DateTime.MaxValue)
                                    {
                                        document.ExpiryDate = DateTime.MaxValue;
                                    }
                                }

                                // The update call happens only when something changed. On success
                                // unsavedChanges is cleared, and on failure it stays set for the
                                // next attempt.
                                if (hasChange)
                                {
                                    result = manager.UpdateDocument(document);
                                    unsavedChanges = !result;
                                }
                                else
                                {
                                    // With nothing to send, the save counts as successful so that
                                    // the dialog can close.
                                    result = true;
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Any exception in either mode shows one error message and leaves
                        // DialogResult unset.
                        ShowErrorMessage("Zapis dokumentu do e-Teczki nie powiódł się");
                        result = false;
                        return;
                    }

                    if (result)
                    {
                        // Assigned from the background task, and only after a successful create,
                        // update or no-op save.
                        DialogResult = true;
                    }
                })
                .ContinueWith(t =>
                {
                    WaitShow = false;
                    HasErrors = true;
                });
        }

        /// <summary>
        /// UserControl loaded
        /// </summary>
        /// <param name="sender"></param>
        public void UserControlLoaded(object sender)
        {
            // Only the edit path needs this, because Load skipped the caches when newDocument was
            // false. New documents were fully prepared in the constructor.
            if (document != null)
            {
                GetDateFromCache();
                FillData(document);
            }
        }

        private void ShowErrorMessage(string error)
        {
            // Uses a synchronous Invoke so that Send's background task can call it and waits until
            // the message is closed. The caption is the product name from IApplicationInfo.
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                IApplicationInfo X = container.Resolve<IApplicationInfo>();
                MessageBoxService.ShowMessage(error, X.ProductName, MessageButton.OK, MessageIcon.Error);
            }));
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copies the handler to a local first, so a subscriber leaving between the check and
            // the call does not cause a null invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Obsługa skrótów klawiszowych
        /// </summary>
        /// <param name="e"></param>
        public void ManageKeyDown(KeyEventArgs e)
        {
            // Either Ctrl key and either Alt key count. Each shortcut needs Ctrl without Alt,
            // except Delete, which needs neither.
            var ctrl = (e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl));
            var alt = (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt));

            switch (e.Key)
            {
                case Key.N:
                    // Ctrl + N -> Wybór plików do dodania
                    if (ctrl && !alt)
                    {
                        // Also copied from the buttons: each shortcut below checks the same flag
                        // that enables its button, such as FileIsSelected,
                        // EmployeeSelectionIsEnabled or SendButtonIsEnabled.
                        AddFiles();
                    }
                    break;

                case Key.U:
                    // Ctrl + U (uzupełnij dane pracownika)
                    if (ctrl && !alt && EmployeeSelectionIsEnabled)
                    {
                        EmployeeSelection();
                    }
                    break;

                case Key.Delete:
                    // Del (usuń dodawany plik z listy)
                    if (!ctrl && !alt && FileIsSelected)
                    {
                        RemoveFile();
                    }
                    break;

                case Key.P:
                    // Ctrl + P -> Podgląd dodanego pliku.
                    if (ctrl && !alt && FileIsSelected)
                    {
                        PreviewFile();
                    }
                    break;

                case Key.R:
                    // Ctrl + R -> Pozwolenie podmiany pliku będącego na liście
                    if (ctrl && !alt && FileIsSelected)
                    {
                        ReplaceFile();
                    }
                    break;

                case Key.S:
                    // Ctrl + S -> Zapisz dokument
                    if (ctrl && !alt && SendButtonIsEnabled)
                    {
                        Send();
                    }
                    break;
            }
        }

        #region Dispose

        /// <summary>
        /// Only records that disposal happened. No resources are released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Passes true to indicate a call from user code.
            Dispose(true);
        }
        #endregion Dispose

    }
}
