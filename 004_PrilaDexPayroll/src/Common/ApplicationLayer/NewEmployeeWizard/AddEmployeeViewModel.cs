/*
 * Drives a multi-page employee hiring wizard. It holds an ordered list of page view models and
 * moves between them on Next and Back, validating and saving the current page through the wizard
 * model before populating the next one. It also implements a state-storage contract: the host
 * pushes in the employee identity, visited tab names and current tab, and reads back a snapshot.
 * When the identity arrives, it computes the first date on which HR data may change and lets the
 * validator close the wizard early. lastSavedEmploymentDate is shared by the date calculations and
 * the save path, and each page save refreshes it from the current page.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Components;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public class AddEmployeeViewModel : WizardViewModel, IWizardStateStorage, IDictionaryRefreshable
    {
        public override string ProductName => string.Empty;
        public override string ProductVersion => string.Empty;
        /// <summary>
        /// True once any employment date after DateTime.MinValue has been stored, by
        /// SaveEmpIdentity, SaveEmploymentDate or a page save. The previous-component lookups use
        /// it to skip the record that belongs to the employment being created.
        /// </summary>
        public bool EmploymentAdded => lastSavedEmploymentDate > DateTime.MinValue;
        /// <summary>
        /// Set only when the validator rejects the employment in SaveEmpIdentity. While it is true,
        /// SaveCurrentTabName and SaveVisitedTabNames return without touching any page.
        /// </summary>
        public bool CLoseWithoutSaveAnything { get; private set; }
        public AddEmployeeViewModel(WizardPageViewModel[] pagesViewModels, IEmpWizardModel empWizardModel, Lazy<IHrDataStorage> dataStorage, IHrDataValidator validator,
            IReportMgr reportMgr, IPeriodMgr periodMgr, ITemplateMgr tempMgr, PrilaDex.Common.Styles.Generic.Services.ISageMessageBoxService sageMessageBoxService,
            TitleEventHandler setWindowTitleMethod, EventHandler closed, String title)
            : base(sageMessageBoxService)
        {
            this.Title = title;
            this.empWizardModel = empWizardModel;
            this.dataStorage = dataStorage;
            this.validator = validator;
            this.reportMgr = reportMgr;
            this.periodMgr = periodMgr;
            this.tempMgr = tempMgr;
            this.setWindowTitleMethod = setWindowTitleMethod;
            closeMethod = closed;
            Pages = new ObservableCollection<WizardPageViewModel>(pagesViewModels);
            // Pages must already be filled here, because Init reads CurrentPage and the first and
            // last pages.
            Init();
        }
        public virtual bool AreItemsEnabled { get; set; }
        protected override void Init()
        {
            base.Init();
            // The header shows the current page title on one line, with line breaks replaced by
            // spaces.
            HeaderTitle = CurrentPage.Title.Replace(Environment.NewLine, " ");
            // Cast throws InvalidCastException during enumeration if any page is not a
            // BaseWizardVM.
            var pages = Pages.Cast<BaseWizardVM>();
            foreach (var wiz in pages)
            {
                wiz.NextButtonText = NewEmployeeResources.GoNextAndSaveButtonText;
                wiz.BackButtonText = "Wstecz";
            }
            // The first page hides Back and the last page gets the finishing Next text. With no
            // pages, First throws.
            pages.First().BackButtonVisibility = false;
            pages.Last().NextButtonText = NewEmployeeResources.NextButtonLastStepText;
        }
        public override void GoNext()
        {
            // On the last page, Next finishes the wizard instead of moving. Otherwise the next
            // page by index goes through validation and saving first.
            if (IsLastPage())
            {
                FinishCreator();
                return;
            }
            int index = Pages.IndexOf(CurrentPage) + 1;
            ValidateAndSwitchPage(Pages[index]);
        }
        /// <summary>
        /// Key-triggered Next does nothing in this wizard.
        /// </summary>
        public override void GoNextFromKey() { }
        public override void GoBack()
        {
            int index = Pages.IndexOf(CurrentPage) - 1;
            // Leaving the last page saves it without the validation step, while earlier pages go
            // through ValidateAndSwitchPage.
            if (IsLastPage())
            {
                SwitchLastPage(Pages[index]);
                return;
            }
            ValidateAndSwitchPage(Pages[index]);
        }
        public void SaveAndClose()
        {
            closeMethod?.Invoke(this, null);
        }
        public bool CanBeClosed()
        {
            // Closing is allowed on the last page, or when the current page validates and saves,
            // or when the user does not answer No. Short-circuiting matters: the prompt appears
            // only after validation or saving fails, and ValidateAndSaveCurrentPage saves as a
            // side effect.
            return IsLastPage() || ValidateAndSaveCurrentPage() || !ShouldCloseBeCanceled();
        }
        public void SaveOnClose()
        {
            // Only the last page is saved on close; on any other page this does nothing.
            if (IsLastPage())
            {
                SavePageAndUpdateEmploymentState(CurrentPage.Title);
                CurrentPage.IsCurrent = false;
                return;
            }
        }
        public void FinishCreator()
        {
            // On failure a warning is shown and the wizard stays open. On success isFinished is
            // set, which ReadState reports as the complete state.
            if (!ValidateAndSaveCurrentPage())
            {
                MessageBox.Show(NewEmployeeResources.NextButtonLastStepText, TextResources.EmpWizarMessageBoxSaveError, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            isFinished = true;
            closeMethod?.Invoke(this, null);
        }
        public void RefreshDictionary(DictionaryName name)
        {
            // The dictionary refresh is scoped to the current page's title.
            empWizardModel.RefreshDictionaryForPage(name, CurrentPage.Title);
        }
        public void UpdateWindowTitles()
        {
            UpdateWindowTitles(CurrentPage.Title);
        }
        public void SaveEmpIdentity(int identity, DateTime savedEmpDate, bool existed)
        {
            // Every page must be a BaseVmAsDictAndDataStorage. Its ReloadData handler forwards the
            // page title, the component and attribute ids (null becomes 0) and the identity
            // captured at this call.
            foreach (var page in Pages.Cast<BaseVmAsDictAndDataStorage>())
            {
                page.IsForExistingEmployee = existed;
                page.ReloadData += (compId, attrId) => { empWizardModel.ReloadData(page.Title, compId.GetValueOrDefault(), attrId.GetValueOrDefault(), identity); };
            }
            // Both values are stored before the date calculation, because InitDatesForNew and the
            // previous-value lookups read empId and lastSavedEmploymentDate.
            empId = identity;
            lastSavedEmploymentDate = savedEmpDate;
            // An identity of zero or less skips initialization and the employment check.
            if (identity > 0)
            {
                InitDates init = existed ? IntitDatesForExisintg() : InitDatesForNew();
                empWizardModel.Initialize(empId, existed, init);
                // If the validator rejects employment starting at the computed first possible
                // date, the wizard flags itself and closes through the close handler with empty
                // event args.
                if (!validator.ChecDataForEmployment(existed, init.FirstPossibleDate, init.FirstPossibleDateSource))
                {
                    CLoseWithoutSaveAnything = true;
                    closeMethod(this, EventArgs.Empty);
                }
            }
            wizardForExistedEmps = existed;
        }
        /// <summary>
        /// Part of the state-storage contract; this wizard keeps nothing here.
        /// </summary>
        public void SaveExistedEmployeeState(bool existed) { }
        public void SaveCurrentTabName(string tabName)
        {
            if (CLoseWithoutSaveAnything)
                return;
            // Employment-related dates are pushed to the model before switching. First throws if
            // no page has the given title.
            empWizardModel.UpdateAllEmploymentRelatedDates(empId, this.lastSavedEmploymentDate);
            CurrentPage.IsCurrent = false;
            CurrentPage = Pages.First(x => x.Title == tabName);
            DoActionsOnPageAfterSwitch(CurrentPage as BaseWizardVM);
        }
        public void SaveVisitedTabNames(string[] tabNames)
        {
            if (CLoseWithoutSaveAnything)
                return;
            // A null list is treated as empty. Items become enabled only when at least two tabs
            // were visited, and each name must match a page title or First throws.
            var names = tabNames ?? Array.Empty<string>();
            AreItemsEnabled = names.Count() >= 2;
            foreach (var pageName in names)
            {
                (Pages.First(x => x.Title == pageName) as BaseWizardVM).WasEverVisited = true;
            }
        }
        /// <summary>
        /// Part of the state-storage contract; completion is tracked by isFinished instead.
        /// </summary>
        public void SaveWizardCompleteState(bool isCompleted) { }
        public void SaveEmploymentDate(DateTime date)
        {
            this.lastSavedEmploymentDate = date;
        }
        public bool SaveDone()
        {
            // Always reports success.
            return true;
        }
        public IWizardState ReadState(int empIdentity)
        {
            WizardState state = new WizardState();
            state.SetEmployee(empIdentity);
            state.SetWizardCompleteState(isFinished);
            state.SetCurrentTabName(CurrentPage.Title);
            // Visited names are added in page order, not in the order the host supplied them.
            foreach (var visitedName in Pages.Cast<BaseWizardVM>().Where(x => x.WasEverVisited).Select(x => x.Title))
            {
                state.AddVisitedTabName(visitedName);
            }
            state.SetEmploymentDate(lastSavedEmploymentDate);
            state.SetExistedEmployeeState(wizardForExistedEmps);
            return state;
        }

        private readonly IEmpWizardModel empWizardModel;
        private readonly Lazy<IHrDataStorage> dataStorage;
        private readonly IHrDataValidator validator;
        private readonly IReportMgr reportMgr;
        private readonly IPeriodMgr periodMgr;
        private readonly ITemplateMgr tempMgr;
        private readonly EventHandler closeMethod;
        private readonly TitleEventHandler setWindowTitleMethod;
        private int empId;
        private bool isFinished;
        private DateTime lastSavedEmploymentDate;
        private bool wizardForExistedEmps;
        private InitDates IntitDatesForExisintg()
        {
            // These components are loaded for the full date range in one bulk operation, so the
            // lookups below read from it.
            var petentialFirstPossibleDatesCompIds = new[] { 8489, 13356, 13323, 13354, 13352 };
            dataStorage.Value.StartBulkOperations(petentialFirstPossibleDatesCompIds, DateRange.FromMinToMax);
            // Four candidate end dates are built, any equal to DateTime.MaxValue is dropped, and
            // the latest one is kept. For example, if the previous employment ended on the 31st
            // and the other candidates are earlier, FirstPossibleDate is the 1st of the next month
            // with source LastEmployment.
            var chosenFirstPossibleDate = new[]
            {
                new { Date = GetPreviousEmploymentEndDateOrMin(), Source = FirstPosibleDateSource.LastEmployment },
                new { Date = GetLastClosedDayOrMin(), Source = FirstPosibleDateSource.FirstPossibleOperation },
                new { Date = GetTemplateFiredEndDateOrMin(), Source = FirstPosibleDateSource.TemplateEmpFired },
                new { Date = GetZuaZzaClosedDateOrMin(), Source = FirstPosibleDateSource.ZzaZuaClosed }
            }.Where(x => x.Date != DateTime.MaxValue)
            .MaxBy(x => x.Date);
            dataStorage.Value.FinishBulkOperations();
            return new InitDates()
            {
                BeginHrDataOperationRange = SelectEarlierDate(chosenFirstPossibleDate.Date.AddDays(1), lastSavedEmploymentDate),
                FirstPossibleDate = chosenFirstPossibleDate.Date.AddDays(1),
                FirstPossibleDateSource = chosenFirstPossibleDate.Date == DateTime.MinValue ? FirstPosibleDateSource.FirstPossibleOperation : chosenFirstPossibleDate.Source
            };
        }
        private InitDates InitDatesForNew()
        {
            // For a new employee, the first possible date is the period manager's first operable
            // day with its time part dropped.
            var firstPossibleDate = periodMgr.FirstDayPossibleOperateOnEmployee(empId).Date;
            return new InitDates()
            {
                BeginHrDataOperationRange = SelectEarlierDate(firstPossibleDate, lastSavedEmploymentDate),
                FirstPossibleDate = firstPossibleDate,
                FirstPossibleDateSource = FirstPosibleDateSource.FirstPossibleOperation
            };
        }

        private DateTime SelectEarlierDate(DateTime? date1, DateTime? date2)
        {
            // Null and MinValue entries are ignored. Min over nullable values returns null when
            // nothing remains, which maps to MinValue. For example, (day 10, MinValue) gives day
            // 10, and (MinValue, null) gives MinValue.
            DateTime? date = new DateTime?[] { date1, date2 }.Where(x => x.HasValue && x!= DateTime.MinValue).Min();
            return (date.HasValue) ? date.Value : DateTime.MinValue;
        }
        private DateTime GetPreviousEmploymentEndDateOrMin()
        {
            // When an employment has already been added, the last stored record is taken to be
            // that employment, so Reverse().Skip(1) takes the one before it. If there is no
            // record, the result is MinValue.
            var empComp = EmploymentAdded ? dataStorage.Value.ReadComponent(8489).Reverse().Skip(1).FirstOrDefault()?.Range.End
                : dataStorage.Value.ReadLastIndividualComponentValueOrNull(8489)?.Range.End;
            return (empComp == null) ? DateTime.MinValue : empComp.Value;
        }
        private DateTime GetLastClosedDayOrMin()
        {
            var lastClosed = periodMgr.FirstDayPossibleOperateOnEmployee(empId); ;
            // MinValue is passed through unchanged, because subtracting a day from it would throw
            // ArgumentOutOfRangeException. Otherwise the last closed day is the day before the
            // first operable one.
            return (lastClosed == DateTime.MinValue) ? lastClosed : lastClosed.AddDays(-1);
        }
        private DateTime GetTemplateFiredEndDateOrMin()
        {
            var temps = tempMgr.GetTemplateForEmployees(empId);
            // Among the employee's templates with this id, the one with the latest EndDate is
            // taken. A null list or no match yields MinValue.
            var empTemp = temps?.OrderBy(x => x.EndDate).Where(x => x.IdTempl == 19086).LastOrDefault();
            var templEnd = empTemp?.EndDate;
            return (templEnd == null) ? DateTime.MinValue : templEnd.Value;
        }
        private DateTime GetZuaZzaClosedDateOrMin()
        {
            // The latest end date across the configured components. Max throws if that set is
            // empty.
            return WizardConfiguration.MainCompIdsFromZuaZzaSet.Select(GetEndDateFromPreviousComponent).Max();
        }
        private DateTime GetEndDateFromPreviousComponent(int compId)
        {
            var date = dataStorage.Value.ReadLastIndividualComponentValueOrNull(compId)?.Range.End ?? DateTime.MinValue;
            // If an employment was added and the last value ends on or after its date, that value
            // is taken to belong to the current employment, and the previous record's end is used
            // instead.
            return EmploymentAdded && date >= lastSavedEmploymentDate ? dataStorage.Value.ReadComponent(compId).Reverse().Skip(1).FirstOrDefault()?.Range.End ?? DateTime.MinValue : date;
        }
        private bool ShouldCloseBeCanceled()
        {
            // Returns true, meaning cancel the close, only when the user answers No.
            if (MessageBox.Show(NewEmployeeResources.SaveAndCloseQuestion, TextResources.EmpWizarMessageBoxSaveBeforeCloseTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                return true;
            return false;
        }
        internal void ValidateAndSwitchPage(WizardPageViewModel pageToSwitch)
        {
            // Leaving the last page always saves without validation, in either direction.
            if (IsLastPage())
            {
                SwitchLastPage(pageToSwitch);
                return;
            }
            var currentPageIndex = Pages.IndexOf(CurrentPage);
            if (Pages.IndexOf(pageToSwitch) < currentPageIndex)
            {
                if (!ValidateAndShowErrorsOnCurentPageBeforeSwitch() && !SavePageAndUpdateEmploymentState(CurrentPage.Title))
                    return;
                CurrentPage.IsCurrent = false;
                SwitchPage(pageToSwitch);
                return;
            }
            // Forward moves switch only after the current page validates and saves.
            if (ValidateAndSaveCurrentPage())
                SwitchPage(pageToSwitch);
        }
        private void SwitchPage(WizardPageViewModel pageToSwitch)
        {
            CurrentPage = pageToSwitch;
            DoActionsOnPageAfterSwitch(CurrentPage as BaseWizardVM);
            // Any switch enables the items.
            AreItemsEnabled = true;
        }
        private void SwitchLastPage(WizardPageViewModel pageToSwitch)
        {
            SavePageAndUpdateEmploymentState(CurrentPage.Title);
            CurrentPage.IsCurrent = false;
            SwitchPage(pageToSwitch);
        }
        internal bool ValidateAndSaveData()
        {
            // Used before running a report. If errors remain, they are shown and nothing is saved.
            if ((CurrentPage as BaseWizardVM).HasAnyErrorOnEnd())
            {
                ForceShowErrors?.Invoke(true);
                return false;
            }

            if (SavePageAndUpdateEmploymentState(CurrentPage.Title))
            {
                // After a successful save, the page is repopulated with the visited flag set to
                // true.
                empWizardModel.PopulatePage(CurrentPage.Title, empId, true);
                return true;
            }
            return false;
        }
        internal void ValidateSaveAndRunReport(int repId)
        {
            // The report runs only after a successful save, so it reads the stored data.
            if (ValidateAndSaveData())
                reportMgr.RunReport(empId, repId);
        }
        private bool IsLastPage()
        {
            return Pages.IndexOf(CurrentPage) == (Pages.Count() - 1);
        }
        private bool SavePageAndUpdateEmploymentState(string pageTitle)
        {
            // The return value is only the SavePage result; the date update below runs even when
            // the save fails.
            bool isSaveDone = empWizardModel.SavePage(CurrentPage.Title, empId);
            // Dates are pushed with the previous employment date, then replaced by the page's
            // begin date. The current page must implement IWizardHrDataStorage.
            empWizardModel.UpdateAllEmploymentRelatedDates(empId, lastSavedEmploymentDate);
            this.lastSavedEmploymentDate = (CurrentPage as IWizardHrDataStorage).EmploymentDates.Begin;
            return isSaveDone;
        }
        private bool ValidateAndSaveCurrentPage()
        {
            // A true result from validation means errors were found, so the page cannot be left.
            if (ValidateAndShowErrorsOnCurentPageBeforeSwitch())
                return false;
            if (!DoActionsOnCurrentPageBeforeSwitch())
                return false;
            return true;
        }
        private bool ValidateAndShowErrorsOnCurentPageBeforeSwitch()
        {
            var pageToValidate = CurrentPage as BaseWizardVM;
            var result = pageToValidate.HasAnyErrorOnEnd();
            // Error display and property-change notification are forced whether or not errors
            // exist.
            ForceShowErrors?.Invoke(true);
            pageToValidate.RaisePropertiesChanged();
            return result;
        }
        private bool DoActionsOnCurrentPageBeforeSwitch()
        {
            var wiz = CurrentPage;
            // Pages that cannot be skipped must pass their own DoGoNext before saving. IsCurrent
            // is cleared only when both steps succeed.
            if (!wiz.CanSkip)
                if (!wiz.DoGoNext())
                    return false;
            if (!SavePageAndUpdateEmploymentState(wiz.Title))
                return false;
            wiz.IsCurrent = false;
            return true;
        }
        private void DoActionsOnPageAfterSwitch(BaseWizardVM page)
        {
            page.IsCurrent = true;
            // The page is populated with its visited flag before that flag is set, so a first
            // visit passes false. It is then validated and marked visited.
            empWizardModel.PopulatePage(page.Title, empId, page.WasEverVisited);
            page.Validate();
            page.WasEverVisited = true;
            UpdateWindowTitles(page.Title);
        }
        private void UpdateWindowTitles(String pageTitle)
        {
            var empData = empWizardModel.ReadEmpIdData(pageTitle);
            var baseTitle = "Proces zatrudniania";
            // Without both a first name and a surname, only the base title is set and
            // HeaderAdditionalInfo keeps its previous value.
            if (String.IsNullOrEmpty(empData.Name1) || String.IsNullOrEmpty(empData.Surname))
            {
                setWindowTitleMethod(baseTitle);
                return;
            }
            var nameStr = String.IsNullOrEmpty(empData.Name2) ? String.Empty : " " + empData.Name2;
            // The header includes the optional second name and trailing padding spaces, while the
            // window title appends only the first name and surname.
            HeaderAdditionalInfo = empData.Name1 + nameStr + " " + empData.Surname + "           ";
            baseTitle += " - " + empData.Name1 + " " + empData.Surname;
            setWindowTitleMethod(baseTitle);
        }
    }
}
