/*
 * Backs a document filter dialog whose section, document type, state, localization and employee
 * choices are held in one DocumentFilters object. Loaded fills the option lists from caches on a
 * background task. It then maps the incoming selections onto the cached objects by Id and raises
 * change notifications. Report mode makes Required true, and ReportEnabled is recomputed whenever
 * employees or document types change. CloseWindow either warns the user or broadcasts the filters
 * through the DevExpress messenger and closes the dialog.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Cache;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Messages;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels
{
    public class DocumentsListFiltersViewModel
    {
        private Unity.IUnityContainer container;
        /// <summary>
        /// The filters passed to the constructor; Loaded maps their lists onto cached objects and
        /// adopts them as Filters when they are a DocumentFilters.
        /// </summary>
        private IDocumentFilters filters;
        private bool reportMode;
        private string applicationName;

        public virtual List<DocumentStatus> DocumentStates { get; set; }

        public virtual DocumentFilters Filters { get; set; } = new DocumentFilters();

        public virtual List<DocumentType> DocumentTypes { get; set; }

        /// <summary>
        /// Full cached list of document types; DocumentTypes holds the subset offered, which
        /// SelectedSections narrows.
        /// </summary>
        public List<DocumentType> DocumentTypesAll { get; set; }

        /// <summary>
        /// Reads and writes through Filters, so the change is raised by hand before ReportEnabled
        /// is recomputed.
        /// </summary>
        public virtual List<PrilaDex.Payroll.Interfaces.Business.IEmplData> Employees
        {
            get { return Filters.Employees; }
            set
            {
                Filters.Employees = value;
                this.RaisePropertyChanged(x => x.Employees);
                CheckReportEnabled();
            }
        }

        public virtual bool EmployeeSelectionIsEnabled { get; set; }

        public virtual bool ReportEnabled { get; set; }

        public virtual List<Section> Sections { get; set; }

        public virtual List<object> SelectedDocumentTypes
        {
            get { return Filters.DocumentTypesObjects; }
            set
            {
                Filters.DocumentTypesObjects = value;
                CheckReportEnabled();
            }
        }

        protected virtual IMessageBoxService MessageBoxService { get { return this.GetService<IMessageBoxService>(); } }
        protected virtual IDispatcherService DispatcherService { get { return null; } }

        /// <summary>
        /// Only Ctrl+U without Alt opens the employee chooser, and only while employee selection is
        /// enabled; either Ctrl key counts, and Ctrl+Alt+U does nothing.
        /// </summary>
        public void ManageKeyDown(KeyEventArgs e)
        {
            var isCtrlKey = e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl);
            var isAltKey = e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt);

            if (e.Key == Key.U)
            {
                if (isCtrlKey && !isAltKey && EmployeeSelectionIsEnabled)
                {
                    ShowEmployeeListWindow();
                }
            }
        }

        /// <summary>
        /// On, this sets Filters.Report and Filters.Required to true; off, Report becomes false and
        /// Required is reset to null rather than false.
        /// </summary>
        public virtual bool ReportMode
        {
            get { return reportMode; }
            set
            {
                reportMode = value;
                if (this.reportMode)
                {
                    Filters.Report = true;
                    Filters.Required = true;
                }
                else
                {
                    Filters.Report = false;
                    Filters.Required = null;
                }
            }
        }

        /// <summary>
        /// A non-empty selection narrows the offered document types to the chosen sections; an
        /// empty or null one restores the full list.
        /// </summary>
        public List<object> SelectedSections
        {
            get { return Filters.SectionsObjects; }
            set
            {
                Filters.SectionsObjects = value;
                if (value != null && value.Count > 0)
                {
                    // Narrowing happens only when both Filters.Sections and Filters.DocumentTypes
                    // are non-null; otherwise DocumentTypes keeps its previous list.
                    if(Filters.Sections != null && Filters.DocumentTypes != null)
                    {
                        var sectionIds = Filters.Sections.Select(x => x.Id).ToList();
                        // Example: with sections 1 and 3 chosen, only types whose SectionId is 1
                        // or 3 remain, in both the offered list and the selection; types with no
                        // SectionId drop out.
                        DocumentTypes = DocumentTypesAll.Where(x => x.SectionId != null && sectionIds.Contains(x.SectionId.Value)).ToList();
                        Filters.DocumentTypes = Filters.DocumentTypes.Where(x => x.SectionId != null && sectionIds.Contains(x.SectionId.Value)).ToList();
                    }
                }
                else
                {
                    // A copy, so later narrowing never replaces the contents of DocumentTypesAll.
                    DocumentTypes = new List<DocumentType>(DocumentTypesAll);
                }

                // Refreshes the bound type selection after it may have been trimmed.
                this.RaisePropertyChanged(x => x.Filters.DocumentTypesObjects);

            }
        }

        public virtual List<Localization> Localizations { get; set; }

        public virtual bool WaitShow { get; set; }

        /// <summary>
        /// Reads filters.Report directly, so filters must not be null here. Any IDocumentFilters
        /// that is not a DocumentFilters leaves Filters as a fresh instance.
        /// </summary>
        public DocumentsListFiltersViewModel(Unity.IUnityContainer container, IDocumentFilters filters)
        {
            this.container = container;
            this.filters = filters;
            this.Filters = filters as DocumentFilters ?? new DocumentFilters();
            this.ReportMode = filters.Report ?? false;
            this.applicationName = container?.Resolve<IApplicationInfo>()?.ProductName;
            WaitShow = true;
        }

        /// <summary>
        /// The work runs on a thread-pool task; the continuation clears WaitShow whether the task
        /// succeeds or fails.
        /// </summary>
        public void Loaded()
        {
            Task.Factory.StartNew(() =>
            {

                this.DocumentTypesAll = Cache.DocumentTypesCache.Get(this.container);
                this.DocumentStates = Cache.DocumentStatusCache.Get(this.container);
                this.DocumentTypes = new List<DocumentType>(DocumentTypesAll);
                this.Sections = Cache.SectionsCache.Get(this.container);
                this.Localizations = Cache.LocalizationsCache.Get(this.container);

                if (filters != null)
                {
                    // Each selected list is replaced by the cached objects with the same Ids, so
                    // selections match items in the option lists. Example: selected Ids {2, 5}
                    // with only 2 cached leave just cached section 2.
                    if(filters.Sections != null && filters.Sections.Count > 0 && Sections != null)
                        filters.Sections = Sections.Where(x => filters.Sections.Select(y => y.Id).Contains(x.Id)).ToList();

                    if (filters.DocumentTypes != null && filters.DocumentTypes.Count > 0 && DocumentTypesAll != null)
                        filters.DocumentTypes = DocumentTypesAll.Where(x => filters.DocumentTypes.Select(y => y.Id).Contains(x.Id)).ToList();

                    if (filters.DocumentStates != null && filters.DocumentStates.Count > 0)
                        filters.DocumentStates = DocumentStates.Where(x => filters.DocumentStates.Select(y => y.Id).Contains(x.Id)).ToList();

                    if (filters.Localizations != null && filters.Localizations.Count > 0 && Localizations != null)
                        filters.Localizations = Localizations.Where(x => filters.Localizations.Select(y => y.Id).Contains(x.Id)).ToList();

                    // If the passed filters are not a DocumentFilters, Filters keeps its current instance.
                    Filters = filters as DocumentFilters ?? Filters;
                }
                else
                {
                    // Gives the SelectedEmployeeMode check below an object to read; Filters keeps
                    // its existing instance.
                    filters = new DocumentFilters();
                }

                this.RaisePropertyChanged(x => x.Filters.DocumentTypesObjects);

                this.RaisePropertyChanged(x => SelectedSections);
                this.RaisePropertyChanged(x => x.Filters.DocumentStatesObjects);
                this.RaisePropertyChanged(x => x.Filters.ExpiryDate);
                this.RaisePropertyChanged(x => x.Filters.Report);
                this.RaisePropertyChanged(x => x.Filters.Required);
                this.RaisePropertyChanged(x => x.Filters.Employees);
                this.RaisePropertyChanged(x => x.Filters.Localizations);

                // SelectedEmployeeMode set to true locks employee selection; false or null leaves
                // it enabled.
                if (filters.SelectedEmployeeMode == true)
                    this.EmployeeSelectionIsEnabled = false;
                else
                    this.EmployeeSelectionIsEnabled = true;

                // Re-derived from the possibly replaced Filters, which also resets Required to
                // match.
                if (this.Filters?.Report == true)
                    ReportMode = true;
                else
                    ReportMode = false;

                CheckReportEnabled();

            }).ContinueWith((t) => { WaitShow = false; });
        }

        /// <summary>
        /// True only when at least one document type and at least one employee are selected.
        /// </summary>
        private void CheckReportEnabled()
        {
            ReportEnabled = Filters.DocumentTypesObjects != null && Filters.DocumentTypesObjects.Count > 0 && Employees != null && Employees.Count > 0;
        }

        public virtual bool? DialogResult { get; set; }

        /// <summary>
        /// Closes the dialog without sending any filters.
        /// </summary>
        public void CancelWindow()
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// In report mode with no employees, the user gets a warning and the dialog stays open.
        /// Filters.Employees is counted directly, so it must not be null in that mode.
        /// </summary>
        public void CloseWindow()
        {
            if(this.ReportMode && this.Filters.Employees.Count == 0)
            {
                this.MessageBoxService.ShowMessage("Raport wymaga wybrania pracownika lub pracowników.", applicationName ?? String.Empty, MessageButton.OK, MessageIcon.Warning);
            }
            else
            {
                // Subscribers receive the same Filters instance, tagged FilterDocuments, before
                // the dialog closes.
                Messenger.Default.Send(new EntityMessage<DocumentFilters>(this.Filters, EntityMessageType.FilterDocuments));
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// The multi-select chooser's result goes through Employees, so the change notification and
        /// ReportEnabled both update.
        /// </summary>
        public void ShowEmployeeListWindow()
        {
            var cpp = container.Resolve<ICppEmployeeMgr>();
            var employeeList = cpp.ShowWindowChooseMulti();
            this.Employees = employeeList;
        }
    }
}
