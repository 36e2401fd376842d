/*
 * Drives an absence list screen by wiring an employee picker and a month-range picker to an
 * AbsenceDataViewModel, which holds and loads the absence events. Changes in either picker raise
 * events handled here that call RefreshData, which loads events for the selected employees once
 * the range is valid. Loaded fills the picker from the given ids or from the active employees, and
 * the picker then raises its own selection event to trigger the load. The empIds field and the
 * picker's selection are shared state kept in step through these handlers. Export, print, add and
 * edit actions are passed on to AbsenceDataViewModel.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using System.Windows.Threading;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.POCO;
    using Microsoft.Practices.Unity;
    using PrilaDex.Administration.Interfaces;
    using PrilaDex.App.Interfaces;
    using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.Events;
    using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
    using PrilaDex.Payroll.Interfaces;
    using PrilaDex.Payroll.Interfaces.Cpp;
    using PrilaDex.Payroll.ApplicationLayer;
    using PrilaDex.Payroll.Interfaces.Business;

    public class AbsenceListViewModel
    {
        private IEmployeeMgr employeeMgr;
        /// <summary>
        /// Ids that Loaded reads: a non-empty list loads exactly those employees, while null or
        /// empty makes Loaded fall back to the active employees as of the range's begin date.
        /// </summary>
        private List<int> empIds;
        /// <summary>
        /// Captured from the constructing thread. Dispatcher.FromThread gives null when that thread
        /// has no dispatcher, so Loaded's posted updates need the instance built on a dispatcher
        /// thread such as the UI thread.
        /// </summary>
        private Dispatcher dispatcher = Dispatcher.FromThread(Thread.CurrentThread);

        public virtual IDispatcherService DispatcherService => null;

        public virtual IWin32Window Win32Window { get; set; }

        public virtual IApplicationInfo ApplicationInfo { get; set; }

        protected virtual IMessageBoxService MessageBoxService => this.GetService<IMessageBoxService>();

        protected ISaveFileDialogService SaveFileDialogService => this.GetService<ISaveFileDialogService>();

        public virtual bool WaitShow { get; set; }

        public virtual string WaitShowMessage { get; set; }

        public virtual SelectEmployeeMultiSelectionViewmodel SelectEmpsVM { get; set; }

        public virtual DataRangeListViewModel AbsencesDateRangeVM { get; set; }

        public virtual AbsenceDataViewModel AbsenceDataVM { get; set; }

        public AbsenceListViewModel(
            SelectEmployeeMultiSelectionViewmodel EmpsVM,
            DataRangeListViewModel absencesDateRange,
            AbsenceDataViewModel absenceData,
            IEmployeeMgr employeeMgr,
            List<int> empIds)
        {
            // Keeps the given pickers and subscribes to their change events; these two handlers
            // are the path by which picker changes reach RefreshData.
            this.SelectEmpsVM = EmpsVM;
            this.SelectEmpsVM.EmployeeSelectionChanged += this.SelectEmpVM_EmployeeSelected;
            this.AbsencesDateRangeVM = absencesDateRange;
            this.AbsencesDateRangeVM.AbsenceDateSelectionChanged += this.AbsencesDateRangeVM_DateSelectionChanged;
            this.AbsenceDataVM = absenceData;
            this.employeeMgr = employeeMgr;
            this.empIds = empIds;
        }

        /// <summary>
        /// Set only by the container constructor; with the other constructors it stays null and
        /// UserControlLoaded skips the call.
        /// </summary>
        private readonly SetIDHelp setIDHelp;

        public virtual BalanceSheetViewModel BalanceSheetTab2 { get; set; }

        /// <summary>
        /// The list as the absence list control opens it: the employees, the range and the
        /// sub view models are made here from the container. The tabs are chosen by the view.
        /// </summary>
        public AbsenceListViewModel(
            IUnityContainer container,
            List<int> empIds,
            DateTime dateFrom,
            DateTime dateTo,
            int tabIndex,
            SetIDHelp setIDHelp,
            WindowRegistrationAbsenceEvent openRegistrationAbsenceWindow,
            WindowEditAbsenceEvent openEditAbsenceWindow,
            WindowRegistrationAbsenceDateRangeEvent openRegistrationAbsenceDateRangeWindow,
            WindowRegistrationCollectiveAbsencesEvent openCollectiveAbsencesRegistrationWindow)
            : this(container,
                  ViewModelSource.Create(() => new SelectEmployeeMultiSelectionViewmodel(container.Resolve<ICppEmployeeMgr>())),
                  ViewModelSource.Create(() => new DataRangeListViewModel()),
                  empIds, openRegistrationAbsenceWindow, openEditAbsenceWindow)
        {
            this.setIDHelp = setIDHelp;
            // The handler is detached while the initial dates are assigned because the range view
            // model raises AbsenceDateSelectionChanged on each real change, which would otherwise
            // run RefreshData for each date before any employee is loaded; the dates are still
            // snapped to month bounds.
            this.AbsencesDateRangeVM.AbsenceDateSelectionChanged -= this.AbsencesDateRangeVM_DateSelectionChanged;
            this.AbsencesDateRangeVM.AbsenceBeginDate = dateFrom;
            this.AbsencesDateRangeVM.AbsenceEndDate = dateTo;
            this.AbsencesDateRangeVM.AbsenceDateSelectionChanged += this.AbsencesDateRangeVM_DateSelectionChanged;
            this.BalanceSheetTab2 = new BalanceSheetViewModel();
        }

        /// <summary>
        /// Creates the picker and range instances once and hands them both to the new
        /// AbsenceDataViewModel and to this list, so all three work on the same objects.
        /// </summary>
        private AbsenceListViewModel(IUnityContainer container, SelectEmployeeMultiSelectionViewmodel empsVM, DataRangeListViewModel absencesDateRange,
            List<int> empIds, WindowRegistrationAbsenceEvent openRegistrationAbsenceWindow, WindowEditAbsenceEvent openEditAbsenceWindow)
            : this(empsVM, absencesDateRange,
                  ViewModelSource.Create(() => new AbsenceDataViewModel(container.Resolve<IAdministrationStateManager>(), openRegistrationAbsenceWindow,
                      openEditAbsenceWindow, container.Resolve<IHRMgrUnsafe>(), container.Resolve<IEventDefMgr>(), container.Resolve<ICppEmployeeMgr>(),
                      container.Resolve<IStoredProcedureManager>(), container, empsVM, absencesDateRange, container.Resolve<IMainFrame>(),
                      container.Resolve<ICustomDisplayElementRepository>(), container.Resolve<IElementMgrUnsafe>())),
                  container.Resolve<IEmployeeMgr>(), empIds)
        {
        }

        /// <summary>
        /// The host sets its help on the view, then the employees are read.
        /// </summary>
        public void UserControlLoaded(object sender)
        {
            this.setIDHelp?.Invoke(sender);
            this.Loaded();
        }

        public bool HasEmployee(int empId) => this.AbsenceDataVM.HasEmployee(empId);

        /// <summary>
        /// The tab is left as the user has it.
        /// </summary>
        public void RefreshData(DateTime? begin, DateTime? end, List<int> eIds, int tab) => this.RefreshData(begin, end, eIds);

        public void RefreshVisible() => this.RefreshData();

        public void RefreshDataInInstance(IEventInstance eventInstance) => this.AbsenceDataVM.RefreshData(eventInstance);

        public void RemoveData(long idInsta, long idEmp) => this.AbsenceDataVM.RemoveData(idInsta);

        public void OnCloseWindow() => this.AbsenceDataVM.OnCloseWindow();

        /// <summary>
        /// Shortcuts of the toolbar, checked by the same conditions as its buttons.
        /// </summary>
        public void ManageKeyDown(Keys key, bool isCtrlDown, bool isAltDown)
        {
            switch (key)
            {
                // F5 fires only with neither Ctrl nor Alt held; the letter shortcuts need Ctrl
                // without Alt.
                case Keys.F5:
                    if (!isCtrlDown && !isAltDown && this.CanRefreshData())
                        this.RefreshData();
                    break;
                case Keys.O:
                    if (isCtrlDown && !isAltDown && this.CanEditAbsence())
                        this.EditAbsence();
                    break;
                case Keys.E:
                    if (isCtrlDown && !isAltDown && this.CanExportToExcel())
                        this.ExportToExcel();
                    break;
            }
        }

        public void RefreshData(DateTime? begin, DateTime? end, List<int> eIds)
        {
            // Detached while syncing dates so that setting begin and end does not trigger one
            // reload each; a null argument, or one equal to the current value, leaves that date as
            // is.
            this.AbsencesDateRangeVM.AbsenceDateSelectionChanged -= this.AbsencesDateRangeVM_DateSelectionChanged;

            if (begin.HasValue && begin != this.AbsencesDateRangeVM.AbsenceBeginDate)
            {
                this.AbsencesDateRangeVM.AbsenceBeginDate = begin;
            }

            if (end.HasValue && end != this.AbsencesDateRangeVM.AbsenceEndDate)
            {
                this.AbsencesDateRangeVM.AbsenceEndDate = end;
            }

            this.AbsencesDateRangeVM.AbsenceDateSelectionChanged += this.AbsencesDateRangeVM_DateSelectionChanged;

            // Compares the id sets both ways, ignoring order and duplicates: [1,2] against [2,1,1]
            // counts as unchanged and just reloads events, while [1,2] against [1,3] replaces
            // empIds and reruns Loaded. A null empIds counts as empty; eIds must not be null,
            // since Except throws ArgumentNullException on it.
            if ((empIds ?? Enumerable.Empty<int>()).Except(eIds).Any() || eIds.Except(empIds ?? Enumerable.Empty<int>()).Any())
            {
                this.empIds = eIds;
                // Loaded refills the picker; when it finds employees the picker's selection event
                // performs the reload, so RefreshData is not called here.
                this.Loaded();
                return;
            }
            this.RefreshData();
        }

        public void Loaded()
        {
            this.WaitShow = true;
            this.WaitShowMessage = "Trwa przygotowywanie danych";

            // The work delegate posts UI changes through the captured dispatcher rather than
            // setting them directly; the handler receiving t clears the wait state and shows the
            // exception's message.
            IDispatcherServiceExtensionMethods.RunTaskWithDispatcher(
                    this.DispatcherService,
                    () =>
                    {
                        var emps = new List<IEmplData>();

                        if (this.empIds?.Count() > 0)
                        {
                            emps = this.employeeMgr.GetEmployess(this.empIds);
                        }
                        else
                        {
                            // This fallback reads AbsenceBeginDate.Value, which throws
                            // InvalidOperationException if no begin date is set.
                            emps = this.employeeMgr.GetActiveEmployeesWithCheckingPermission(16, this.AbsencesDateRangeVM.AbsenceBeginDate.Value);
                        }

                        // When no employees come back the picker is not touched, so its selection
                        // stays as before and no reload is triggered.
                        if (emps?.Count() > 0)
                        {
                            this.dispatcher.BeginInvoke((Action)(() =>
                            {
                                this.SelectEmpsVM.SetEmployee(emps);
                            }));
                        }

                        // Posted after SetEmployee at the same priority, so it runs after the
                        // picker update has been applied.
                        this.dispatcher.BeginInvoke((Action)(() =>
                        {
                            this.WaitShow = false;
                        }));
                    },
                    () => { },
                    null,
                    (t) =>
                    {
                        this.WaitShow = false;
                        this.WaitShowMessage = string.Empty;
                        this.MessageBoxService.ShowMessage(t.Exception.Message, string.Empty, MessageButton.OK, MessageIcon.Error);
                    },
                    "Loaded");

        }

        private void SelectEmpVM_EmployeeSelected(object sender, EventArgs e)
        {
            // Null when the selection is null; RefreshData compares it as an empty list.
            this.empIds = this.SelectEmpsVM.SelectedEmployee?.Select(i => i.id).ToList();
            // Loading reads SelectedEmployee from the picker directly; empIds is kept so the next
            // RefreshData with ids compares against the current choice.
            this.RefreshData();
        }

        private void AbsencesDateRangeVM_DateSelectionChanged(object sender, EventArgs e)
        {
            // Raised by the range view model after it snaps the dates and revalidates them.
            this.RefreshData();
        }

        public void RefreshData()
        {
            // Loads nothing while the range is invalid (begin after end) or either date is
            // missing; unlike CanRefreshData it does not require a selected employee, so
            // event-driven calls pass the selection even when it is null.
            if (!this.AbsencesDateRangeVM.IsDateErrorVisible)
            {
                if (this.AbsencesDateRangeVM.AbsenceBeginDate.HasValue)
                {
                    if (this.AbsencesDateRangeVM.AbsenceEndDate.HasValue)
                    {
                        this.AbsenceDataVM.LoadEventForEmployees(this.AbsencesDateRangeVM.AbsenceBeginDate, this.AbsencesDateRangeVM.AbsenceEndDate, this.SelectEmpsVM.SelectedEmployee);
                        // An empty result shows an information box on every refresh, including
                        // those triggered by picker or date changes.
                        if (this.AbsenceDataVM.AllEmployeesCount == 0)
                        {
                            this.MessageBoxService.ShowMessage("Brak danych do wyświetlenia", "Brak danych", MessageButton.OK, MessageIcon.Information);
                        }
                    }
                }
            }
        }

        public bool CanRefreshData()
        {
            if (!this.AbsencesDateRangeVM.IsDateErrorVisible)
            {
                if (this.AbsencesDateRangeVM.AbsenceBeginDate.HasValue)
                {
                    if (this.AbsencesDateRangeVM.AbsenceEndDate.HasValue)
                    {
                        // A null selection yields a null comparison, which is false, so the
                        // command stays disabled until at least one employee is picked.
                        return this.SelectEmpsVM.SelectedEmployee?.Count > 0;
                    }
                }
            }

            return false;
        }

        public void ExportToExcel()
        {
            var sheetName = "Nieobecności";
            // The time part uses hyphens because colons are not allowed in Windows file names; the
            // sheet name doubles as the file name prefix.
            this.SaveFileDialogService.DefaultFileName = sheetName + "-" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss");
            this.SaveFileDialogService.DefaultExt = "xlsx";
            this.SaveFileDialogService.Filter = "Plik programu MS Excel|*.xlsx";

            if (this.SaveFileDialogService.ShowDialog())
            {
                this.WaitShowMessage = "Eksport danych do MS Excel";
                this.WaitShow = true;

                // The export is queued through the dispatcher service rather than run inline;
                // WaitShow is cleared on every outcome, including an exception.
                this.DispatcherService.BeginInvoke(() =>
                {
                    try
                    {
                        var result = this.AbsenceDataVM.GridExportService.ExportToExcel(this.SaveFileDialogService.GetFullFileName(), sheetName);
                        this.WaitShow = false;
                        // A false result means GridExportService reported a failed write; a true
                        // one offers to open the file with Process.Start.
                        if (result == false)
                        {
                            this.MessageBoxService.ShowMessage("Wystąpił błąd podczas zapisu pliku.", string.Empty);
                        }
                        else if (this.MessageBoxService.ShowMessage("Zakończono eksport danych do Excela." + Environment.NewLine + "Czy chcesz otworzyć plik?", "Pytanie", MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
                        {
                            Process.Start(this.SaveFileDialogService.GetFullFileName());
                        }
                    }
                    catch (Exception ex)
                    {
                        this.WaitShow = false;
                        this.MessageBoxService.ShowMessage(ex.Message, "Błąd", MessageButton.OK, MessageIcon.Error);
                    }
                });
            }

            // The dialog settings are reset whether or not the user confirmed, and this runs right
            // after queuing; the queued export reads only GetFullFileName from the dialog.
            this.SaveFileDialogService.DefaultFileName = string.Empty;
            this.SaveFileDialogService.DefaultExt = string.Empty;
            this.SaveFileDialogService.Filter = string.Empty;
        }

        public void ExportToPdf()
        {
            // Same flow as ExportToExcel, writing a PDF with no sheet name.
            this.SaveFileDialogService.DefaultFileName = "Nieobecności-" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss");
            this.SaveFileDialogService.DefaultExt = "pdf";
            this.SaveFileDialogService.Filter = "Plik programu Adobe Reader|*.pdf";

            if (this.SaveFileDialogService.ShowDialog())
            {
                this.WaitShowMessage = "Eksport danych do pliku PDF";
                this.WaitShow = true;

                this.DispatcherService.BeginInvoke(
                () =>
                {
                    try
                    {
                        var result = this.AbsenceDataVM.GridExportService.ExportToPdf(this.SaveFileDialogService.GetFullFileName());
                        this.WaitShow = false;
                        if (result == false)
                        {
                            this.MessageBoxService.ShowMessage("Wystąpił błąd podczas zapisu pliku.", string.Empty);
                        }
                        else if (this.MessageBoxService.ShowMessage("Zakończono eksport danych do pliku PDF." + Environment.NewLine + "Czy chcesz otworzyć plik?", "Pytanie", MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
                        {
                            Process.Start(this.SaveFileDialogService.GetFullFileName());
                        }
                    }
                    catch (Exception ex)
                    {
                        this.WaitShow = false;
                        this.MessageBoxService.ShowMessage(ex.Message, "Błąd", MessageButton.OK, MessageIcon.Error);
                    }
                });
            }

            this.SaveFileDialogService.DefaultFileName = string.Empty;
            this.SaveFileDialogService.DefaultExt = string.Empty;
            this.SaveFileDialogService.Filter = string.Empty;
        }

        public void PrintPreview()
        {
            this.AbsenceDataVM.GridExportService.ShowPrintPreviewDialog();
        }

        public bool CanExportToExcel()
        {
            // A null EventsToDisplay compares as false, so the export and print checks stay
            // disabled until some events are shown.
            return this.AbsenceDataVM.EventsToDisplay?.Count > 0;
        }

        public bool CanExportToPdf()
        {
            return this.AbsenceDataVM.EventsToDisplay?.Count > 0;
        }

        public bool CanPrintPreview()
        {
            return this.AbsenceDataVM.EventsToDisplay?.Count > 0;
        }

        public virtual void AddHolidayLeaves()
        {
            this.AbsenceDataVM.AddHolidayLeaves();
        }

        public virtual void AddLeaveRelatedToParenthood()
        {
            this.AbsenceDataVM.AddLeaveRelatedToParenthood();
        }

        public virtual void AddDiseases()
        {
            this.AbsenceDataVM.AddDiseases();
        }

        public virtual void AddOther()
        {
            this.AbsenceDataVM.AddOther();
        }

        public void AddAlltypes()
        {
            this.AbsenceDataVM.AddAlltypes();
        }

        public virtual void EditAbsence()
        {
            this.AbsenceDataVM.EditAbsence();
        }

        public bool CanEditAbsence()
        {
            return this.AbsenceDataVM.CanEditAbsence();
        }
    }
}
