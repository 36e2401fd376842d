/*
 * Backs a WPF view that lists personnel-file documents or, when the filter asks for it, a
 * missing-documents report, and runs the add, edit, delete, preview, save and export commands on
 * them. The private selectedFilters object is the shared state: the constructor, UpdateFilters,
 * ClearFilters and messenger notifications replace or read it, and RefreshContent first turns it
 * into a label through SetupFilters and then reloads either Documents or Reports. Loads and file
 * work run on background tasks that hand results back to the UI dispatcher, with WaitShow raised
 * before and cleared in a continuation. Write rights are computed once in the constructor and
 * drive the add, edit and delete enablement, while selecting a document or a group decides which
 * branch EditDocument and DeleteDocument take.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Reports;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Cache;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Messages;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using Keys = System.Windows.Forms.Keys;
using Settings = PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles.Settings;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Public virtual members use the DevExpress POCO pattern: when the view model is generated
    /// through DevExpress POCO, virtual auto-properties raise change notification and GetService
    /// finds services attached in the view, so plain assignments here are enough to update
    /// bindings.
    /// </summary>
    public class DocumentsListViewModel
    {
        /// <summary>
        /// Obtained from the ServiceLocator in the constructor; managers and UI services are
        /// resolved from it at each use rather than held in fields, and several commands silently
        /// do nothing when IDocumentsUIService or IEmployeeMetaData is not registered.
        /// </summary>
        private IUnityContainer container;
        private IApplicationInfo applicationInfo;
        /// <summary>
        /// Backing field of SelectedDocument; some methods read it directly, so it always holds the
        /// same value as the property.
        /// </summary>
        private DocumentExtended selectedDocument;
        /// <summary>
        /// True only when the list is scoped to one employee; set from the constructor's filters or
        /// by UpdateFilters, and it makes AddDocument pass the first filtered employee,
        /// ClearFilters keep the employee list, and SetupFilters show that employee's name.
        /// </summary>
        private bool selectedEmployeeMode;
        /// <summary>
        /// After SetupFilters has run it is never null, because SetupFilters replaces a null value
        /// with an empty DocumentFilters; most other methods dereference it without a check and
        /// rely on that.
        /// </summary>
        private DocumentFilters selectedFilters;
        /// <summary>
        /// Set only through SetChooseEmployee, and it is not cleared when the document selection is
        /// cleared, so the last employee stays the export target.
        /// </summary>
        private Employee employeeSelected;
        /// <summary>
        /// Computed once in the constructor and never changed afterwards, so a permission change
        /// takes effect only in a new instance.
        /// </summary>
        private bool userWritePermission;
        /// <summary>
        /// Supplied by the caller; when null, ExportToExcel returns without showing the save dialog
        /// because the null check comes first in the condition.
        /// </summary>
        private Action<Stream> exportToExcelHandler;

        /// <summary>
        /// Method replace grid control grouping
        /// </summary>
        public Action GroupByHandler { get; set; }

        protected virtual IMessageBoxService MessageBoxService => this.GetService<IMessageBoxService>();
        protected virtual IDispatcherService DispatcherService => null;
        protected virtual IFolderBrowserDialogService FolderBrowserDialogService => this.GetService<IFolderBrowserDialogService>();
        protected ISaveFileDialogService SaveFileDialogService => this.GetService<ISaveFileDialogService>();
        protected ILayoutSerializationService LayoutSerializationService => this.GetService<ILayoutSerializationService>();

        /// <summary>
        /// Used by ShowDocuments to bracket the clear-and-refill of Documents with BeginUpdate and
        /// EndUpdate.
        /// </summary>
        public IGridControlSafeUpdateService GridSafeUpdateService => this.GetService<IGridControlSafeUpdateService>();

        /// <summary>
        /// May resolve to null, so every use goes through the null-conditional operator.
        /// </summary>
        private IGridRowStateService GridRowStateService => this.GetService<IGridRowStateService>();

        /// <summary>
        /// Mirrors userWritePermission from the constructor and is checked by the Ctrl+N shortcut,
        /// not by AddDocument itself.
        /// </summary>
        public virtual bool AddDocumentIsEnabled { get; set; }
        public virtual Group SelectedGroup { get; set; }

        /// <summary>
        /// Links the loaded control to a fixed help ID through the help provider; a sender that is
        /// not a UserControl reaches SetHelpID as null because of the as cast.
        /// </summary>
        public void UserControlLoaded(object sender)
        {
            var helpProvider = this.container.Resolve<IHelpOnline>();
            helpProvider.SetHelpID(sender as UserControl, 131180);
        }

        /// <summary>
        /// Group editing becomes possible only when a group is chosen and the user has write
        /// rights; choosing null always disables it.
        /// </summary>
        public void SetChooseGroup(Group group)
        {
            SelectedGroup = group;
            if (SelectedGroup != null)
            {
                EditGroupIsEnabled = userWritePermission;
            }
            else
            {
                EditGroupIsEnabled = false;
            }
        }

        /// <summary>
        /// Enables metadata export only while an employee is known; ExportMetaDataButtonContent is
        /// a computed property with no setter, so its change must be raised by hand here for the
        /// button text to update.
        /// </summary>
        public void SetChooseEmployee(Employee employee)
        {
            employeeSelected = employee;
            if (employeeSelected != null)
            {
                ExportMetaDataIsEnabled = true;
            }
            else
            {
                ExportMetaDataIsEnabled = false;
            }
            this.RaisePropertyChanged(x => x.ExportMetaDataButtonContent);
        }

        public virtual bool DeleteIsEnabled { get; set; }
        public virtual string DisplayedFilters { get; set; }

        /// <summary>
        /// Derived from DisplayedFilters with the shortcut that opens the filter window; for
        /// example a label "X" gives "X (Ctrl+W)", and an empty label gives an empty tooltip. The
        /// empty setter ignores assignments.
        /// </summary>
        public virtual string DisplayedFiltersTooltip
        {
            get
            {
                if(string.IsNullOrEmpty(DisplayedFilters))
                    return string.Empty;

                return DisplayedFilters + " (Ctrl+W)";
            }
            set {}
        }

        public virtual bool DocumentIsSelected { get; set; }
        public virtual ObservableCollection<DocumentExtended> Documents { get; set; }
        public virtual bool DocumentsAreVisible { get; set; }

        public virtual bool EditGroupIsEnabled { get; set; }

        public virtual bool ExportMetaDataIsEnabled { get; set; }

        public virtual List<ReportDataOut> Reports { get; set; }
        public virtual bool ReportsAreVisible { get; set; }
        public virtual string SaveFilesPath { get; set; }

        /// <summary>
        /// Selecting a document and selecting a group are exclusive: every assignment, including
        /// null, clears SelectedGroup and disables group editing, and delete is enabled only for a
        /// selected document when the user may write.
        /// </summary>
        public virtual DocumentExtended SelectedDocument
        {
            get => selectedDocument;
            set
            {
                selectedDocument = value;
                DocumentIsSelected = selectedDocument != null;
                DeleteIsEnabled = userWritePermission && DocumentIsSelected;
                // The employee is updated only when the new document carries one, so clearing the
                // selection leaves the previous employee in place for metadata export.
                if(selectedDocument?.Document?.Employee!=null)
                {
                    SetChooseEmployee(selectedDocument?.Document?.Employee);
                }
                SelectedGroup = null;
                EditGroupIsEnabled = false;

                // Only a real selection resets the group context; assigning null keeps
                // DocumentFromSelectedGroup so AddDocumentFromExample can still copy its employee.
                if (value != null)
                {
                    DocumentFromSelectedGroup = null;
                    SelectedGroupLevel = -1;
                }
            }
        }

        /// <summary>
        /// Builds surname, a space, then name of the chosen employee; with no employee it falls
        /// back to a fixed phrase.
        /// </summary>
        public virtual string ExportMetaDataButtonContent
        {
            get
            {
                string content = string.Empty;

                if (employeeSelected != null)
                {
                    content = employeeSelected.SurName + " " + employeeSelected.Name;
                }
                else
                {
                    content = "wybranego pracownika";
                }


                return content;
            }
        }

        /// <summary>
        /// Set by the view from a grouped row and read by AddDocumentFromExample as a fallback
        /// source of the employee; SelectedGroupLevel is reset to -1 whenever a document is
        /// selected.
        /// </summary>
        public DocumentExtended DocumentFromSelectedGroup { get; set; }
        public int SelectedGroupLevel { get; set; }

        /// <summary>
        /// Each shortcut repeats the enablement test of its command before running it, so keyboard
        /// use cannot bypass a disabled button. Delete runs only without Ctrl and Alt, F5 only
        /// without them, and the other keys require Ctrl without Alt; Shift is never checked.
        /// </summary>
        public void ManageKeyDown(Keys key, bool isCtrlDown, bool isAltDown)
        {
            switch (key)
            {
                case Keys.N:
                    if (isCtrlDown && !isAltDown && AddDocumentIsEnabled)
                        AddDocument();
                    break;
                case Keys.S:
                    if (isCtrlDown && !isAltDown && DocumentIsSelected)
                        SaveFiles();
                    break;
                case Keys.O:
                    if (isCtrlDown && !isAltDown && CanEditDocument())
                        EditDocument();
                    break;
                case Keys.P:
                    if (isCtrlDown && !isAltDown && DocumentIsSelected)
                        PreviewFiles();
                    break;
                case Keys.W:
                    if (isCtrlDown && !isAltDown)
                        ShowFiltersWindow();
                    break;
                case Keys.Delete:
                    if (!(isCtrlDown || isAltDown) && DeleteIsEnabled) 
                        DeleteDocument();
                    break;
                case Keys.D:
                    if (isCtrlDown && !isAltDown)
                        ClearFilters();
                    break;
                case Keys.F5:
                    if (!isCtrlDown && !isAltDown)
                        RefreshContent();
                    break;
                case Keys.E:
                    // Documents is created in the constructor and only ever replaced by a new
                    // collection, so Count is safe to read here.
                    if (isCtrlDown && !isAltDown && Documents.Count > 0)
                        ExportToExcel();
                    break;
            }
        }

        public virtual bool WaitShow { get; set; }
        public virtual bool IsNumberVisible { get; set; }

        /// <summary>
        /// The order matters: the container must exist before anything is resolved, permissions are
        /// computed before AddDocumentIsEnabled copies them, and messenger handlers are registered
        /// before the optional first load. A read-only window never gets write rights.
        /// </summary>
        public DocumentsListViewModel(IDocumentFilters filters = null, Action<Stream> exportToXlsx = null, bool readOnlyWindowMode = false)
        {
            container = ServiceLocator.Current.GetInstance<IUnityContainer>();
            exportToExcelHandler = exportToXlsx;

            Documents = new ObservableCollection<DocumentExtended>();

            IsNumberVisible = false;
            var syncID = container.Resolve<IUserSettingSynchronization>();
            var PersonalFilesProvider = container.Resolve<IUserPermissionPersonalFiles>();
            applicationInfo = container.Resolve<IApplicationInfo>();
            if (!readOnlyWindowMode)
            {
                // Because && binds tighter than ||, this reads as (user id not empty and admin) or
                // read-write permission; for example a user with read-write file permission gets
                // write rights without the admin check.
                if (syncID.GetCurrentUserIdPersonalFiles() != Guid.Empty && PersonalFilesProvider.CheckIPersonalFilesHasAdminPermission(syncID.GetCurrentUserIdPersonalFiles()) ||
                            PersonalFilesProvider.CheckIPersonalFilesHasPermissionReadWriteFiles(syncID.GetCurrentUserIdPersonalFiles()))
                {
                    userWritePermission = true;
                }
                else userWritePermission = false; 
                            
            }
            else userWritePermission = false;
            AddDocumentIsEnabled = userWritePermission;

            // Registers this instance as recipient for filter-change messages and for newly added
            // documents; OnMessage and OnMessageAddNewDocument then run on whichever thread sends
            // the message.
            Messenger.Default.Register<EntityMessage<DocumentFilters>>(this, OnMessage);
            Messenger.Default.Register<EntityMessage<Document>>(this, OnMessageAddNewDocument);

            // With filters supplied the list starts loading at once; a filters object of another
            // IDocumentFilters type is replaced by an empty DocumentFilters, so the load then runs
            // unfiltered. Without filters nothing loads and SetupFilters below creates an empty
            // filter with the default label.
            if (filters != null)
            {
                selectedFilters = filters as DocumentFilters ?? new DocumentFilters();
                if (selectedFilters.SelectedEmployeeMode == true)
                {
                    selectedEmployeeMode = true;
                }
                // ShowDocuments only starts a background task, so the constructor returns before
                // the documents arrive; SetupFilters after it sets the label meanwhile.
                ShowDocuments();
            }

            DocumentsAreVisible = true;
            SetupFilters();
        }

        /// <summary>
        /// Returns the files of the selected document, or an empty list when nothing is selected or
        /// the manager throws; the error box is shown through ShowErrorMessage, so this is callable
        /// from background tasks.
        /// </summary>
        private List<DocumentFile> GetDocumentFiles()
        {
            if (SelectedDocument == null)
                return new List<DocumentFile>();
            var documentManager = container.Resolve<IDocumentManager>();
            try
            {
                return documentManager.GetDocumentFiles(SelectedDocument.Document.Id.ToString());
            }
            catch (Exception)
            {
                ShowErrorMessage("Odczyt danych z e-Teczki nie powiódł się");
            }
            return new List<DocumentFile>();
        }

        private void ShowErrorMessage(string error)
        {
            // Dispatcher.Invoke is synchronous, so a background caller waits until the message has
            // been shown on the UI thread before it continues.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action) (() =>
            {
                MessageBoxService.ShowMessage(error, applicationInfo.ProductName, MessageButton.OK, MessageIcon.Error);
            }));
        }

        /// <summary>
        /// Only FilterDocuments messages trigger a reload; the message entity is not read, and the
        /// reload uses the current selectedFilters.
        /// </summary>
        private void OnMessage(EntityMessage<DocumentFilters> message)
        {
            if (message.MessageType == EntityMessageType.FilterDocuments)
            {
                RefreshContent();
            }
        }

        /// <summary>
        /// Inserts a document created elsewhere into the visible list when it matches the current
        /// filters, without a full reload; in report mode the message is ignored.
        /// </summary>
        private void OnMessageAddNewDocument(EntityMessage<Document> message)
        {
            if (message.MessageType == EntityMessageType.AddDocument)
            {
                if (selectedFilters.Report != true)
                {
                    // With no filters at all every new document is shown; the label tells whether
                    // older, loaded documents are also in the list or only ones added since.
                    if (IsFiltersMissing())
                    {
                        if (Documents.Any(x => !x.RecentlyAdded))
                            DisplayedFilters = "Istniejące, nowe dokumenty";
                        else
                            DisplayedFilters = "Nowe dokumenty";
                    }
                    else
                    {
                        var doc = message.Entity;
                        var docTypes = new List<DocumentType>();

                        // The type restriction comes from the explicit type filter if any;
                        // otherwise from all cached types belonging to the selected sections, for
                        // example sections {5} give every cached type whose SectionId is 5;
                        // otherwise it stays empty and does not restrict.
                        if (selectedFilters.DocumentTypes != null && selectedFilters.DocumentTypes.Count > 0)
                        {
                            docTypes = selectedFilters.DocumentTypes;
                        }
                        else if (selectedFilters.DocumentTypes == null || (selectedFilters.DocumentTypes != null && selectedFilters.DocumentTypes.Count == 0))
                        {
                            if (selectedFilters.Sections != null && selectedFilters.Sections.Count > 0)
                            {
                                List<long> sectionIds = selectedFilters.Sections.Select(x => x.Id).ToList();
                                docTypes = DocumentTypesCache.Get(container).Where(x =>
                                    x.SectionId.HasValue && sectionIds.Contains(x.SectionId.Value)).ToList();

                            }
                        }

                        // Starts as a match and is narrowed by each criterion whose list is
                        // non-empty, so a filter on employees A and B rejects a document whose
                        // ExternalEmployeeId is C, and the method returns before the document is
                        // added.
                        bool docTypesMatch = true;
                        if (docTypes != null && docTypes.Count > 0)
                        {
                            docTypesMatch = docTypes.Any(x => x.Id.Equals(doc.DocumentTypeId));
                        }

                        if (selectedFilters.Employees != null && selectedFilters.Employees.Count > 0)
                        {
                            docTypesMatch = docTypesMatch && selectedFilters.Employees.Any(x => x.id.Equals(doc.ExternalEmployeeId));
                        }

                        if (selectedFilters.DocumentStates != null && selectedFilters.DocumentStates.Count > 0)
                        {
                            docTypesMatch = docTypesMatch && selectedFilters.DocumentStates.Any(x => x.Id.Equals(doc.DocumentStatusId));
                        }
                        
                        if (!docTypesMatch)
                            return;

                        // The label is rebuilt before the suffix is appended, so repeated
                        // additions do not stack the suffix several times.
                        SetupFilters();
                        DisplayedFilters = DisplayedFilters + ", nowych dokumentach";
                    }

                    // RecentlyAdded marks documents inserted by this handler, which the no-filter
                    // label check above uses to tell them from loaded ones.
                    var docExt = new DocumentExtended(message.Entity) { RecentlyAdded = true };
                    // An expiry date on the same day as DateTime.MaxValue is treated as no expiry
                    // and cleared to null; a null ExpiryDate formats as an empty string, TryParse
                    // fails and the block is skipped.
                    if(DateTime.TryParse(docExt.Document.ExpiryDate.ToString(), out DateTime date))
                    {
                        if(docExt.Document.ExpiryDate != null && (date.Date == DateTime.MaxValue.Date))
                        {
                            docExt.Document.ExpiryDate = null;
                        }
                    }
                    // Completes the document's data before it is shown; this runs on the message
                    // sender's thread, not on the dispatcher.
                    container.Resolve<IDocumentManager>().FillDocumentData(docExt.Document);

                    // The collection is bound to the grid, so it is changed only on the UI thread;
                    // the grid is asked to expand to the new row after it has been added.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, (Action) (() =>
                    {
                        Documents.Add(docExt);
                        GridRowStateService?.ExpandToNewItem(docExt);
                    }));
                }
            }
        }

        /// <summary>
        /// Reloads Documents for the current filters: the search and conversion run on a background
        /// task, the collection is refilled on the dispatcher, and WaitShow is cleared in the
        /// continuation. Any exception in the search ends in the error message rather than escaping
        /// the task.
        /// </summary>
        private void ShowDocuments()
        {
            WaitShow = true;
            SetNumberVisibility();

            Task.Factory.StartNew(() =>
            {
                try
                {
                    List<Document> documents = container.Resolve<IDocumentManager>().FindDocuments(selectedFilters);
                    for (int i = 0; i < documents.Count; i++)
                    {
                        // Same rule as for new documents: an expiry on the DateTime.MaxValue day
                        // becomes null before the rows are wrapped.
                        if (DateTime.TryParse(documents[i].ExpiryDate.ToString(), out DateTime date))
                        {
                            if (documents[i].ExpiryDate != null && (date.Date == DateTime.MaxValue.Date))
                            {
                                documents[i].ExpiryDate = null;
                            }
                        }
                    }
                    var docList = new List<DocumentExtended>(documents.Select(x => new DocumentExtended(x)));

                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, (Action)(() =>
                    {
                            // Row state is saved before the clear and restored only after
                            // GroupByHandler has regrouped the rows, so expanded groups come back
                            // in the new grouping; the clear and refill sit between BeginUpdate
                            // and EndUpdate.
                            GridSafeUpdateService.BeginUpdate();
                            GridRowStateService?.SaveGridRowsState();
                            if (Documents != null)
                                Documents.Clear();
                            else
                                Documents = new ObservableCollection<DocumentExtended>();

                            foreach (DocumentExtended doc in docList)
                            {
                                Documents.Add(doc);
                            }
                            GridSafeUpdateService.EndUpdate();
                            GroupByHandler?.Invoke();
                            GridRowStateService?.LoadGridRowsState();
                    }));
                }
                catch
                {
                    ShowErrorMessage("Odczyt danych z e-Teczki nie powiódł się.");
                }
            }).ContinueWith(t =>
            {
                WaitShow = false;
            });
        }

        /// <summary>
        /// The number column is shown only for an unfiltered document list.
        /// </summary>
        private void SetNumberVisibility()
        {
            if (IsFiltersMissing())
            {
                IsNumberVisible = true;
            }
            else
            {
                IsNumberVisible = false;
            }
        }

        /// <summary>
        /// True only outside report mode and only when all four lists (states, types, employees,
        /// sections) are null or empty; report mode always gives false.
        /// </summary>
        private bool IsFiltersMissing()
        {
            if (selectedFilters.Report != true)
            {
                if ((selectedFilters.DocumentStates == null || selectedFilters.DocumentStates.Count == 0)
                && (selectedFilters.DocumentTypes == null || selectedFilters.DocumentTypes.Count == 0)
                && (selectedFilters.Employees == null || selectedFilters.Employees.Count == 0)
                && (selectedFilters.Sections == null || selectedFilters.Sections.Count == 0))
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Loads the missing-documents report on a background task; Reports is replaced as a whole,
        /// so the bound view sees a single property change, and the selection is cleared first.
        /// </summary>
        private void ShowReport()
        {
            WaitShow = true;
            IsNumberVisible = false;
            Task.Factory.StartNew(() =>
            {
                SelectedDocument = null;
                IReportManager reportManager = container.Resolve<IReportManager>();
            this.Reports = reportManager.GetReport(selectedFilters);
            }).ContinueWith(t =>
            {
                WaitShow = false;
            });
        }

        /// <summary>
        /// In employee mode the dialog is opened for the first filtered employee, which requires at
        /// least one entry in selectedFilters.Employees. The dialog result is not acted on here;
        /// the list grows through OnMessageAddNewDocument when an AddDocument message arrives.
        /// </summary>
        public void AddDocument()
        {
            if (selectedEmployeeMode)
            {
                if (container.IsRegistered<IDocumentsUIService>() &&
                    container.Resolve<IDocumentsUIService>().ShowAddDocumentDialog(selectedFilters.Employees[0]) == true)
                {
                    
                }
            }
            else
            {
                if (container.IsRegistered<IDocumentsUIService>() &&
                    container.Resolve<IDocumentsUIService>().ShowAddDocumentDialog() == true)
                {

                }
            }
        }

        /// <summary>
        /// Opens the edit dialog with a new document prefilled from the selected document's
        /// employee, status, type, localization and group; with no selected document only the
        /// employee of the grouped row is copied, and with neither the document is blank.
        /// </summary>
        public virtual void AddDocumentFromExample()
        {
            if (container.IsRegistered<IDocumentsUIService>())
            {
                var ui = container.Resolve<IDocumentsUIService>();
                Document document = new Document();
                if (SelectedDocument != null)
                {
                    document.EmployeeId = SelectedDocument.Document.EmployeeId;
                    document.Employee = SelectedDocument.Document.Employee;
                    document.DocumentStatusId = SelectedDocument.Document.DocumentStatusId;
                    document.DocumentStatus = SelectedDocument.Document.DocumentStatus;
                    document.DocumentTypeId = SelectedDocument.Document.DocumentTypeId;
                    document.DocumentType = SelectedDocument.Document.DocumentType;
                    document.LocalizationId = SelectedDocument.Document.LocalizationId;
                    document.Localization = SelectedDocument.Document.Localization;
                    document.GroupId = SelectedDocument.Document.GroupId;
                    document.Group = SelectedDocument.Document.Group;
                }
                else if (DocumentFromSelectedGroup != null)
                {
                    document.EmployeeId = DocumentFromSelectedGroup.Document.EmployeeId;
                    document.Employee = DocumentFromSelectedGroup.Document.Employee;
                }

                ui.ShowEditDocumentDialog(document, selectedEmployeeMode);
            }
        }

        public virtual void ExpandAllRows()
        {
            GridRowStateService?.ExpandAllRows();
        }

        public virtual void CollapseAllRows()
        {
            GridRowStateService?.CollapseAllRows();
        }

        /// <summary>
        /// Both checks give false when Documents is null or empty, because a null Count compared
        /// with 0 is false.
        /// </summary>
        public virtual bool CanExpandAllRows()
        {
            return Documents?.Count > 0;
        }

        public virtual bool CanCollapseAllRows()
        {
            return Documents?.Count > 0;
        }

        /// <summary>
        /// Saves the grid layout when the window closes; SaveGridLayout swallows failures, so
        /// closing is never stopped by a settings error.
        /// </summary>
        public void Closing(CancelEventArgs e)
        {
            SaveGridLayout(LayoutSerializationService.Serialize());
        }

        public void SaveGridLayout(string layout)
        {
            try
            {
                Settings.Default.DocumentListGridLayout = layout;
                Settings.Default.Save();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Restores the saved layout when the grid is ready; any failure, such as a missing or
        /// unreadable layout, leaves the grid's default layout in place.
        /// </summary>
        public void GridInitialized()
        {
            try
            {
                LayoutSerializationService.Deserialize(Settings.Default.DocumentListGridLayout);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// In employee mode only the employee scope survives, keeping the list tied to that
        /// employee; otherwise every filter is dropped. RefreshContent then rebuilds the label and
        /// reloads.
        /// </summary>
        public void ClearFilters()
        {
            if (selectedEmployeeMode)
            {
                selectedFilters = new DocumentFilters(){Employees = selectedFilters.Employees, SelectedEmployeeMode = true};
            }
            else
            {
                selectedFilters = new DocumentFilters();
            }

            RefreshContent();
        }

        /// <summary>
        /// With a selected document it deletes that one after confirmation; otherwise, with an
        /// editable group selected, it deletes the group and all its documents. Without write
        /// rights nothing happens.
        /// </summary>
        public void DeleteDocument()
        {
            if(!userWritePermission)
                return;
            if (SelectedDocument != null)
            {
                if (MessageBoxService.ShowMessage("Czy usunąć dokument?", "Usuwanie dokumentu", MessageButton.YesNo, MessageIcon.Warning) == MessageResult.Yes)
                {
                    IDocumentManager manager = container.Resolve<IDocumentManager>();
                    try
                    {
                        if (manager.DeleteDocument(SelectedDocument.Document.Id.ToString()))
                        {
                            // The row is removed locally only when the manager reports success, so
                            // a false result leaves the list unchanged without a message.
                            Documents.Remove(SelectedDocument);
                        }
                    }
                    catch (Exception e)
                    {
                        // An exception whose message starts with this prefix is taken to mean the
                        // document is already gone, which shows the removed-document message and
                        // drops the row; other messages are shown as they are.
                        if (e.Message.StartsWith("Nie znaleziono"))
                        {
                            ShowDocumentRemovedMessage();
                        }
                        else
                        {
                            MessageBoxService.ShowMessage(e.Message, applicationInfo.ProductName, MessageButton.OK, MessageIcon.Error);
                        }
                    }
                }
            }
            else if (SelectedGroup != null && EditGroupIsEnabled)
            {
                string messageQuestion = string.Empty;
                if (container.IsRegistered<IDocumentGroups>())
                {
                    IDocumentGroups documentGroups = container.Resolve<IDocumentGroups>();
                    // When filters are active the confirmation also warns that some documents of
                    // the group may be hidden by filtering but will still be deleted.
                    if (selectedFilters.IsEmptyFilter())
                    {
                        messageQuestion = "Program usunie zaznaczoną grupę z zawartymi w niej dokumentami. " +
                                          Environment.NewLine + "Czy chcesz kontynuować?";
                    }
                    else
                    {
                        messageQuestion = "Program usunie zaznaczoną grupę z zawartymi w niej dokumentami." +
                                          Environment.NewLine +
                                          "Z powodu ustawionego filtrowania niektóre dokumenty mogą być niewidoczne na liście." +
                                          Environment.NewLine +
                                          "Czy chcesz kontynuować?";
                    }

                    if (MessageBoxService.ShowMessage(messageQuestion, applicationInfo.ProductName, MessageButton.YesNo,
                        MessageIcon.Warning) == MessageResult.Yes)
                    {
                        WaitShow = true;
                        // The group removal runs off the UI thread, and the list is reloaded only
                        // in the continuation, after the removal has finished.
                        Task.Factory.StartNew(() =>
                        {
                            documentGroups.RemoveGroupAndAllDocumentsAssigned(SelectedGroup);
                        }).ContinueWith(t =>
                        {
                            WaitShow = false;
                            RefreshContent();
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the two branches of EditDocument, so the edit command is enabled for a selected
        /// document with write rights or for an editable group.
        /// </summary>
        public bool CanEditDocument()
        {
            return (userWritePermission && DocumentIsSelected) || (SelectedGroup != null && EditGroupIsEnabled);
        }
        /// <summary>
        /// Double-click only edits a selected document; the group branch of EditDocument is not
        /// reached from here.
        /// </summary>
        public void EditDocumentDoubleClick()
        {
            if (SelectedDocument != null && userWritePermission)
            {
                EditDocument();
            }
        }

        /// <summary>
        /// For a document it checks that the record still exists before opening the dialog and
        /// reloads the list after a confirmed edit; ShowDocuments is used, so the label is kept.
        /// For a group it opens the rename dialog and refreshes after a confirmed change.
        /// </summary>
        public void EditDocument()
        {
            if (SelectedDocument != null && userWritePermission)
            {
                if (container.IsRegistered<IDocumentsUIService>())
                {
                    IDocumentsUIService ui = container.Resolve<IDocumentsUIService>();
                    if (CheckIfDocumentExists(selectedDocument.Document.Id))
                    {
                        if (ui.ShowEditDocumentDialog(SelectedDocument.Document, false) == true)
                        {
                            ShowDocuments();
                        }
                    }
                    else
                    {
                        ShowDocumentRemovedMessage();
                    }
                }
            }
            else if (SelectedGroup != null && EditGroupIsEnabled)
            {
                if (container.IsRegistered<IDocumentsUIService>())
                {
                    IDocumentsUIService ui = container.Resolve<IDocumentsUIService>();
                    if (Documents?.Count > 0)
                    {
                        // Collects the group names of visible documents in the same employee and
                        // section as the selected group; a name repeats once per document, and
                        // documents hidden by filters are not included.
                        List<string> groupNames = Documents.Where(x => x.Document?.Group?.EmployeeId == SelectedGroup?.EmployeeId && x.Document?.Group?.SectionId == SelectedGroup?.SectionId)
                            .Select(x => x.Document?.Group?.Name).ToList();
                        if (ui.ShowEditGroupName(SelectedGroup, groupNames) == true)
                        {
                            RefreshContent();
                        }
                    }
                }
            }
        }

        //pokazuje wszystkie pliki dotyczące dokumentu
        public void PreviewFiles()
        {
            if (SelectedDocument == null)
            {
                return;
            }
            WaitShow = true;

            // The existence check and file fetch run on a background task; preview runs on the
            // dispatcher: one file opens directly, several open the list window, and none shows
            // nothing. Preview failures are reported as a message instead of escaping.
            Task.Factory.StartNew(() =>
            {
                if (!CheckIfDocumentExists(selectedDocument.Document.Id))
                {
                    DispatcherService.BeginInvoke((Action)(() =>
                    {
                        ShowDocumentRemovedMessage();
                    }));
                    return;
                }
                List<DocumentFile> files = GetDocumentFiles();

                if (files != null && files.Count > 0)
                {
                    DispatcherService.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            if (files.Count == 1)
                            {
                            
                                files[0].ShowDociumentFilePreview();
                            }
                            else
                            {
                                //lista plików
                                if (container.IsRegistered<IDocumentsUIService>())
                                {
                                    container.Resolve<IDocumentsUIService>().ShowPreviewFilesWindow(files);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            MessageBoxService.ShowMessage("Podgląd pliku nie jest możliwy.",
                                "Uwaga", MessageButton.OK, MessageIcon.Error);
                        }
                    }));
                }

            }).ContinueWith(t =>
            {
                WaitShow = false;
            });
        }

        /// <summary>
        /// SetupFilters runs first, which also guarantees a non-null filter before its Report flag
        /// is read; then exactly one of the report view and the document list is made visible, and
        /// the document branch also clears the selection.
        /// </summary>
        public void RefreshContent()
        {
            SetupFilters();
            if (selectedFilters.Report == true)
            {
                ShowReport();
                DocumentsAreVisible = false;
                ReportsAreVisible = true;
            }
            else
            {
                ShowDocuments();
                DocumentsAreVisible = true;
                ReportsAreVisible = false;
                SelectedDocument = null;
            }
        }

        public void SaveFiles()
        {
            // The last used folder is loaded before the selection check, so the bound path
            // reflects the setting even when nothing is saved.
            SaveFilesPath = Settings.Default.SaveFilesPath;
            if (SelectedDocument == null)
            {
                return;
            }
            if (FolderBrowserDialogService.ShowDialog())
            {
                //Save folder
                var folderName = FolderBrowserDialogService.ResultPath;
                // The chosen folder is stored in settings at once, before any file is written.
                Settings.Default.SaveFilesPath = folderName;
                Settings.Default.Save();

                WaitShow = true;
                Task.Factory.StartNew(() =>
                {
                    List<DocumentFile> files = GetDocumentFiles();
                    for (int i = 0; i < files.Count; i++)
                    {
                        // The file index is added before the extension so equal names do not
                        // overwrite each other; for example "scan.pdf" at index 0 is written as
                        // "scan_0.pdf". The folder is opened in the shell after the last file.
                        File.WriteAllBytes(Path.Combine(folderName, Path.GetFileNameWithoutExtension(files[i].Name) + "_" + i + Path.GetExtension(files[i].Name)), files[i].File);
                    }

                    Process.Start(folderName);
                }).ContinueWith(t =>
                {
                    WaitShow = false;
                });
            }
        }

        //wrgywanie filtrów
        public void SetupFilters(EntityMessage<DocumentFilters> message = null)
        {
            // A null filter is replaced by an empty one and gets the default label, which also
            // makes selectedFilters non-null for the callers that read it next.
            if (selectedFilters == null)
            {
                selectedFilters = new DocumentFilters();
                DisplayedFilters = "Wybierz filtr";
                return;
            }

            // In report mode the label follows the three-state Required flag: null, true and false
            // each select their own report title, and the list filters are not described.
            if (selectedFilters.Report == true)
            {
                if (selectedFilters.Required == null)
                {
                    DisplayedFilters = "Raport brakujących dokumentów";
                }
                else if (selectedFilters.Required == true)
                {
                    DisplayedFilters = "Raport brakujących, wymaganych dokumentów";
                }

                if (selectedFilters.Required == false)
                {
                    DisplayedFilters = "Raport brakujących, niewymaganych dokumentów";
                }

                return;
            }
            var filterString = new List<string>();
            if (selectedFilters.Employees != null && selectedFilters.Employees.Count > 0)
            {
                // A single employee in employee mode is shown by name, any other employee filter
                // by a generic word; for example employee mode with one employee and a type filter
                // gives the prefix, that employee's DisplayName, a comma and the word for types.
                if (selectedEmployeeMode && selectedFilters.Employees.Count == 1)
                {
                    filterString.Add(selectedFilters.Employees[0].DisplayName);
                }
                else filterString.Add("pracownikach");
            }
            if (selectedFilters.Sections != null && selectedFilters.Sections.Count > 0)
            {
                filterString.Add("teczkach");
            }
            if (selectedFilters.DocumentTypes != null && selectedFilters.DocumentTypes.Count > 0)
            {
                filterString.Add("typach");
            }
            if (selectedFilters.DocumentStates != null && selectedFilters.DocumentStates.Count > 0)
            {
                filterString.Add("statusach");
            }

            if (filterString.Count > 0)
            {
                DisplayedFilters = "Filtrowanie po: " + string.Join(", ", filterString.ToArray());
                return;
            }
            DisplayedFilters = "Wybierz filtr";
        }
        /// <summary>
        /// Hands the current filters to the filter dialog; its result is not used here, and a
        /// reload happens when a FilterDocuments message reaches OnMessage.
        /// </summary>
        public void ShowFiltersWindow()
        {
            if (container.IsRegistered<IDocumentsUIService>())
            {
                if (container.Resolve<IDocumentsUIService>().ShowDocumentFiltersDialog(selectedFilters) == true)
                {

                }
            }
        }

        /// <summary>
        /// The default file name depends on whether the report or the document list is visible; the
        /// stream returned by OpenFile is passed to the handler given to the constructor, which
        /// writes the workbook.
        /// </summary>
        public void ExportToExcel()
        {
            SaveFileDialogService.DefaultExt = "xlsx";
            SaveFileDialogService.Filter = "Plik programu Microsoft Excel|*.xlsx";
            SaveFileDialogService.FilterIndex = 1;
            SaveFileDialogService.DefaultFileName = ReportsAreVisible ? "Raport" : "Lista dokumentów";

            if (exportToExcelHandler != null && SaveFileDialogService.ShowDialog())
            {
                exportToExcelHandler(SaveFileDialogService.OpenFile());
            }
        }

        /// <summary>
        /// Metadata export is offered only on the document list and only when an employee is known.
        /// </summary>
        public bool CanExportMetaData()
        {
            return !ReportsAreVisible && ExportMetaDataIsEnabled;
        }

        /// <summary>
        /// Fetches the chosen employee's metadata archive on a background task by ExternalId, then
        /// asks on the dispatcher where to save the zip; missing data ends in an information
        /// message instead. A failed fetch only clears WaitShow.
        /// </summary>
        public void ExportMetaData()
        {
            if (container.IsRegistered<IEmployeeMetaData>() && employeeSelected != null)
            {
                WaitShow = true;
                Task.Factory.StartNew(() =>
                {
                    try
                    {

                        IEmployeeMetaData provider = container.Resolve<IEmployeeMetaData>();
                        ExportData exportData = provider.GetMetaDataForEmployee(employeeSelected.ExternalId);

                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action) (() =>
                        {
                            if (exportData != null)
                            {
                                SaveFileDialogService.DefaultExt = "zip";
                                SaveFileDialogService.Filter = "Archiwum plików zip|*.zip";
                                SaveFileDialogService.FilterIndex = 1;
                                SaveFileDialogService.DefaultFileName = exportData.Name;
                                if (SaveFileDialogService.ShowDialog())
                                {
                                    File.WriteAllBytes(SaveFileDialogService.GetFullFileName(), exportData.File);
                                }
                            }
                            else
                            {
                                WaitShow = false;
                                string message = "Brak metadanych dla pracownika " + employeeSelected.SurName + " " + employeeSelected.Name;
                                MessageBoxService.ShowMessage(message, applicationInfo.ProductName, MessageButton.OK, MessageIcon.Information);
                            }

                            WaitShow = false;
                        }));
                    }
                    catch
                    {
                        WaitShow = false;
                    }
                });
            }
        }

        /// <summary>
        /// Fetches metadata for all employees in the background; on the dispatcher the user picks a
        /// folder, which is stored as the save path, and every archive is written into a new
        /// subfolder named from the current local time in the year_month_day_hour_minute_second
        /// pattern. Cancelling the folder dialog writes nothing and WaitShow is cleared at the end.
        /// </summary>
        public void ExportMetaDataForAll()
        {
            if (container.IsRegistered<IEmployeeMetaData>())
            {
                WaitShow = true;
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        IEmployeeMetaData provider = container.Resolve<IEmployeeMetaData>();
                        List<ExportData> exportDataList = provider.GetMetadataForAllEmployees();

                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                        {
                            if (exportDataList?.Count > 0)
                            {
                                //open dialog folder
                                if (FolderBrowserDialogService.ShowDialog())
                                {
                                    string path = FolderBrowserDialogService.ResultPath;
                                    Settings.Default.SaveFilesPath = path;
                                    Settings.Default.Save();

                                    path = path + "\\" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");

                                    if (!Directory.Exists(path))
                                    {
                                        Directory.CreateDirectory(path);
                                    }

                                    foreach (ExportData data in exportDataList)
                                    {
                                        File.WriteAllBytes(Path.Combine(path, data.Name), data.File);
                                    }

                                    WaitShow = false;
                                    MessageBoxService.ShowMessage("Dane zostały zapisane", applicationInfo.ProductName, MessageButton.OK, MessageIcon.Information);
                                }
                            }
                            else
                            {
                                WaitShow = false;
                                MessageBoxService.ShowMessage("Brak metadanych dla pracowników", applicationInfo.ProductName, MessageButton.OK, MessageIcon.Information);
                            }

                            WaitShow = false;
                        }));
                    }
                    catch
                    {
                        WaitShow = false;
                    }
                });
            }
        }

        /// <summary>
        /// Passes the document straight to the manager and returns its result; the list is not
        /// refreshed here.
        /// </summary>
        public bool UpdateDocument(Document document)
        {
            var manager = container.Resolve<IDocumentManager>();
            return manager.UpdateDocument(document);
        }

        /// <summary>
        /// A filters object that is not a DocumentFilters becomes null here, and the SetupFilters
        /// call inside RefreshContent then replaces it with an empty filter.
        /// </summary>
        public void UpdateFilters(IDocumentFilters filters, bool singleEmployeeMode)
        {
            selectedFilters = filters as DocumentFilters;
            selectedEmployeeMode = singleEmployeeMode;
            RefreshContent();
        }


        /// <summary>
        /// Looks the document up again by id, so a record deleted elsewhere since the list was
        /// loaded is detected before editing or preview.
        /// </summary>
        private bool CheckIfDocumentExists(Guid id)
        {
            var manager = container.Resolve<IDocumentManager>();
            return manager.GetDocument(id) != null;
        }

        /// <summary>
        /// Reports that the selected document no longer exists and drops it from the list; Remove
        /// does nothing when the row is not in the collection.
        /// </summary>
        private void ShowDocumentRemovedMessage()
        {
            MessageBoxService.ShowMessage("Wybrany dokument nie istnieje w bazie e-Teczki.", applicationInfo.ProductName, MessageButton.OK, MessageIcon.Error);
            Documents.Remove(SelectedDocument);
        }
    }

}
