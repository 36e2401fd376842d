/*
 * Drives a registration form for one kind of parental absence by wiring a child selector and a
 * date-range selector to a model that reads, validates, saves, confirms and removes the underlying
 * events. The constructor builds one events model that the date selector and the absence model
 * share. It loads dates from an existing event instance if one is given, and only then attaches
 * the date-change handlers. Date edits run through CanSave, which writes error or warning text
 * back into the date selector and, when an existing event was changed, invokes the edit callback.
 * The summary table is built on demand for the current employee and date range.
 */
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.Unity;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Parental;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class FathersAbsenceViewModel : Absence.Registration.Models.Interfaces.IParentalModel
    {
        protected IUnityContainer container;
        private readonly IReportMgr reportMgr;

        /// <summary>
        /// Replaced by ChangeEmp; GetSummaryTable returns null while this is below 1.
        /// </summary>
        private int idEmployee;
        private FathersAbsenceModel fathersAbsenceModel;
        public virtual bool IsSaved { get; set; }

        public string AbsenceName { get; }

        public bool HasSummaryTable => true;
        public virtual SelectChildViewmodel SelectChildVM { get; set; }
        public virtual DateRangeWithSelector SelectDateVM { get; set; }
        
        public virtual Common.ApplicationLayer.Absence.Registration.Models.Interfaces.IParentalAdditionalModel AnotherTypeViewModel { get; set; }
        public virtual ObservableCollection<ITemplate> WorkingTimes { get; set; }
        /// <summary>
        /// Updated only by CanSave calls in which the model reports that conflicts were checked;
        /// SaveEvents uses it as the result message when the model returns none.
        /// </summary>
        private string warningOnSave = string.Empty;

        /// <summary>
        /// May be null; it is only invoked through a null-conditional call.
        /// </summary>
        private Action absenceEdited;

        /// <summary>
        /// Display settings for the summary table columns, keyed by numeric column id and passed
        /// unchanged to SummaryTableViewModel; IsVisibleInShortVersion selects the columns kept in
        /// the short view.
        /// </summary>
        private Dictionary<int, SummaryColDisplayConfig> summaryAttrs = new Dictionary<int, SummaryColDisplayConfig>()
        {
            { 14305, new SummaryColDisplayConfig()
{
    IsColEnabled = false, IsVisibleInShortVersion = true,
    StrColName = "Tytuł zasiłku"
} }
    ,
            { 14304, new SummaryColDisplayConfig()
{
    IsColEnabled = true, IsVisibleInShortVersion = true,
    StrColName = "Procent zasiłku", IsMoneyIfDoubleValue = false
} }
    ,
            { 14300, new SummaryColDisplayConfig()
{
    IsColEnabled = true, IsVisibleInShortVersion = true,
    StrColName = "Liczba dni zasiłku", IsMoneyIfDoubleValue = false
} }
    ,
            { 15004, new SummaryColDisplayConfig()
{
    IsColEnabled = true, IsVisibleInShortVersion = false,
    StrColName = "(UP) podstawa za dzień"
} }
    ,
            { 15003, new SummaryColDisplayConfig()
{
    IsColEnabled = true, IsVisibleInShortVersion = false,
    StrColName = "(UCP) podstawa za dzień"
} }
    ,
            { 14303, new SummaryColDisplayConfig()
{
    IsColEnabled = true, IsVisibleInShortVersion = false,
    StrColName = "Podstawa za dzień"
} }
    ,
            { 14306, new SummaryColDisplayConfig()
{
    IsColEnabled = true, IsVisibleInShortVersion = false,
    StrColName = "Stawka za dzień zwolnienia"
} }
    ,
            { 14307, new SummaryColDisplayConfig()
{
    IsColEnabled = true, IsVisibleInShortVersion = false,
    StrColName = "Kwota brutto zasiłku"
} }
    ,
            { 14333, new SummaryColDisplayConfig()
{
    IsColEnabled = true, IsVisibleInShortVersion = false,
    StrColName = "Potrącenie wynagrodzenia za zasiłek", InitialWidth = 100
} }
    ,
            { 14309, new SummaryColDisplayConfig()
{
    IsColEnabled = true, IsVisibleInShortVersion = true,
    StrColName = "Kod RSA"
} }
    ,
            { 14323, new SummaryColDisplayConfig()
{
    IsColEnabled = true, IsVisibleInShortVersion = false,
    StrColName = "Wynagrodzenie/przychód za"
} }
    ,
            { 14324, new SummaryColDisplayConfig()
{
    IsColEnabled = true, IsVisibleInShortVersion = false,
    StrColName = "Wynagrodzenie/przychód przeciętne", InitialWidth = 100
} }
    ,
            { 8427, new SummaryColDisplayConfig()
{
    IsColEnabled = true, IsVisibleInShortVersion = false,
    StrColName = "Imię dziecka"
} }
    ,
            { 8431, new SummaryColDisplayConfig()
{
    IsColEnabled = true, IsVisibleInShortVersion = false,
    StrColName = "Nazwisko dziecka"
} }
    ,
            { 16126, new SummaryColDisplayConfig()
{
    IsColEnabled = true, IsVisibleInShortVersion = false,
    StrColName = "Data urodzenia dziecka"
} }
    ,
        };

        public FathersAbsenceViewModel(IUnityContainer container, int idEmpl, bool isSaved, IHRMgr hRMgr, IReportMgr reportMgr, IEventInstance eventInstance, DateRange selectedRange, Action absenceEdited)
        {
            this.container = container;
            this.reportMgr = reportMgr;
            this.absenceEdited = absenceEdited;
            this.AnotherTypeViewModel = null;
            this.AbsenceName = "Urlop ojcowski";
            // ViewModelSource.Create builds DevExpress POCO proxies, so the virtual properties of
            // these selectors raise change notifications.
            this.SelectChildVM = ViewModelSource.Create(() => new SelectChildViewmodel(true));
            var eventMgr = container.Resolve<IEventMgr>();
            var eventDefMgr = container.Resolve<IEventDefMgr>();
            var eventsModel = new Common.ApplicationLayer.AbsenceRegistration.Models.EventsModel(eventMgr, eventDefMgr, () => container.Resolve<ITimePeriod>(), container.Resolve<IPeriodMgr>());
            this.SelectDateVM = ViewModelSource.Create(() => new DateRangeWithSelector(eventsModel, idEmpl, selectedRange, true));
            // Presets the selector to a week unit with a value of 2.
            this.SelectDateVM.SelectedTypeOfDate = AbsenceRegistrationResources.DateRangeWeek;
            this.SelectDateVM.DateValue = 2;
            idEmployee = idEmpl;
            IsSaved = isSaved;
            // The model holds the same SelectChildVM instance and events model, so child
            // selections made in the form are visible to it.
            this.fathersAbsenceModel = new FathersAbsenceModel(hRMgr, eventsModel, container.Resolve<IAbsenceStatesRepo>(), SelectChildVM, idEmployee);
            // Handlers are attached only after the initial dates are loaded, so loading an
            // existing event does not run DateRangeChanging or BeginDateChanging.
            ReadDataFromEvent(eventInstance);
            SelectDateVM.OnDateChangedAction += DateRangeChanging;
            this.SelectDateVM.OnBeginDateChangedAction += BeginDateChanging;
        }


        public int[] GetEventIds()
        {
            return fathersAbsenceModel.GetEventIds();
        }

        /// <summary>
        /// Fixes the end at 13 days after the begin date, giving 14 calendar days inclusive: a
        /// begin of 1 March sets the end to 14 March. Clearing the begin date leaves the end
        /// unchanged.
        /// </summary>
        private void BeginDateChanging()
        {
            if (SelectDateVM.ApplicationPeriodFrom.HasValue)
            {
                SelectDateVM.ApplicationPeriodTo = SelectDateVM.ApplicationPeriodFrom.Value.AddDays(13);
            }
        }

        /// <summary>
        /// Fires the edit callback only when an event already exists, the form validates and the
        /// model reports a change. CanSave also refreshes the selector's messages as a side effect.
        /// </summary>
        public void DateRangeChanging()
        {
            if (fathersAbsenceModel.HasEvent() && CanSave(false, out _) && fathersAbsenceModel.IsEditAndChange(false))
            {
                absenceEdited?.Invoke();
            }
        }

        /// <summary>
        /// Child selection is always cleared. Dates are reset to the new employee's possible range
        /// only when the model has no event after switching.
        /// </summary>
        public void ChangeEmp(int employeeId)
        {
            idEmployee = employeeId;
            SelectChildVM.ClearData();
            fathersAbsenceModel.ChangeEmp(idEmployee);
            if (!fathersAbsenceModel.HasEvent())
            {
                SelectDateVM.IsExpanded = false;
                SelectDateVM.SetBeginAndEndPossibleDate(idEmployee);
            }
        }

        /// <summary>
        /// With no instance (a new registration), the selector starts from the employee's possible
        /// begin and end dates instead.
        /// </summary>
        private void ReadDataFromEvent(IEventInstance eventInstance)
        {
            if (eventInstance != null)
            {
                fathersAbsenceModel.GetDateFromEvent(eventInstance, out var beginDate, out var endDate);
                SelectDateVM.ApplicationPeriodFrom = beginDate;
                SelectDateVM.ApplicationPeriodTo = endDate;
                SelectDateVM.SetDateEditFromInstance(eventInstance);
            }
            else
                SelectDateVM.SetBeginAndEndPossibleDate(idEmployee);
        }

        public bool CanSave(bool toConfirmed, out Absence.Registration.ViewModels.ConflictData[] conflictedAbsences, bool forceCanSaveViaEventMgr = false)
        {
            string errorMassage = null;
            string warningMessage = null;
            bool isConflictedCheked = false;
            // Runs before the selector check, so the out values, including conflictedAbsences, are
            // always filled.
            var canSaveEvents = fathersAbsenceModel.CanSaveEvents(SelectDateVM.ApplicationPeriodFrom, SelectDateVM.ApplicationPeriodTo, out errorMassage, out warningMessage, out isConflictedCheked, out conflictedAbsences, forceCanSaveViaEventMgr);
            var canSave = SelectDateVM.CanBeSaved() && canSaveEvents;

            // Selector messages and warningOnSave change only when the model reports that
            // conflicts were checked; otherwise earlier messages stay.
            if (isConflictedCheked)
            {
                if (!string.IsNullOrEmpty(warningMessage))
                {
                    // Stored before the length warning below is added, so the message returned by
                    // SaveEvents never contains it.
                    warningOnSave = warningMessage;
                }
                else
                {
                    warningOnSave = string.Empty;
                }
                var newWarningString = string.Empty;
                // A difference of 14 or more days means more than 14 inclusive days: 1 to 14 March
                // gives 13 (no warning), and 1 to 15 March gives 14 (warning). The length text is
                // prefixed to the model's warning, or stands alone in newWarningString.
                if (SelectDateVM.ApplicationPeriodFrom.HasValue && SelectDateVM.ApplicationPeriodTo.HasValue && (SelectDateVM.ApplicationPeriodTo.Value - SelectDateVM.ApplicationPeriodFrom.Value).Days >= 14)
                {
                    if (!string.IsNullOrEmpty(warningMessage))
                    {
                        warningMessage = "Urlop ojcowski nie powinien trwać dłużej niż 14 dni.\n\n" + warningMessage;
                    }
                    else
                    {
                        newWarningString = "Urlop ojcowski nie powinien trwać dłużej niż 14 dni.";
                    }
                }
                // When saving is allowed, the error is always set, and an empty one clears it. A
                // warning is shown only if there is no error. When saving is blocked, the first
                // non-empty of error, model warning or length warning is shown, or the warning is
                // cleared.
                if (canSave)
                {
                    SelectDateVM.SetErrorMessage(errorMassage);
                    if (string.IsNullOrEmpty(errorMassage))
                        SelectDateVM.SetWarningMessage(string.IsNullOrEmpty(warningMessage) ? newWarningString : warningMessage);

                }
                else if (!(string.IsNullOrEmpty(errorMassage)))
                    SelectDateVM.SetErrorMessage(errorMassage);
                else if (!(string.IsNullOrEmpty(warningMessage)))
                    SelectDateVM.SetWarningMessage(warningMessage);
                else if (!string.IsNullOrEmpty(newWarningString))
                    SelectDateVM.SetWarningMessage(newWarningString);
                else
                    SelectDateVM.SetWarningMessage("");



            }

            // Even a valid form reports false unless the model says the events were edited and
            // changed for the given confirmation mode.
            return canSave && fathersAbsenceModel.IsEditAndChange(toConfirmed);
        }

        public bool HasEventsConfirmed => fathersAbsenceModel.HasEventsConfirmed;

        public bool Save()
        {
            return true;
        }

        /// <summary>
        /// Clear entry form
        /// </summary>
        public void Clear()
        {
            IsSaved = false;
            SelectDateVM.Clear();
            SelectChildVM.ClearData();
            fathersAbsenceModel.Clear();
        }

        public bool SaveEvents(out string message)
        {
            // Saves the currently selected range and child. On success the form is marked saved,
            // and the stored warning replaces an empty message.
            var saveSuccess = fathersAbsenceModel.SaveEvents(SelectDateVM.ApplicationPeriodFrom, SelectDateVM.ApplicationPeriodTo, SelectChildVM, out message);
            if (saveSuccess)
            {
                IsSaved = true;
                if (string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(warningOnSave))
                    message = warningOnSave;
            }
            return saveSuccess;
        }

        public bool ConfirmEvents(out string message)
        {
            return fathersAbsenceModel.ConfirmEvents(out message);
        }

        public bool CanRemoveEvents()
        {
            // A missing selector or DateConst yields false, just like a begin date that cannot be
            // edited.
            return SelectDateVM?.DateConst?.CanEditBegin == true ? true : false;
        }

        public bool RemoveEvents(out string message)
        {
            return fathersAbsenceModel.RemoveEvents(out message);
        }

        public DateTime? GetFirstDate()
        {
            return SelectDateVM?.ApplicationPeriodFrom;
        }

        public DateTime? GetLastDate()
        {
            return SelectDateVM?.ApplicationPeriodTo;
        }

        public Absence.SummaryTableViewModel GetSummaryTable()
        {
            var firstDate = GetFirstDate();
            var lastDate = GetLastDate();

            // No table is built without a positive employee id and both dates.
            if (idEmployee < 1 || !firstDate.HasValue || !lastDate.HasValue)
                return null;

            DateRange rng = new DateRange(firstDate.Value, lastDate.Value);
            var msgSerive = new PrilaDex.Common.Styles.Generic.Services.SageMessageBoxServiceBase();


            // Each call resolves a fresh IHRMgr from the container, and storage errors are shown
            // through the message box service. The lambda's idEmployee parameter hides the field.
            Func<int, int, DateRange, IHrComponentStorage> componentFactory = (idEmployee, compId, range)
                    => new PrilaDex.Payroll.BusinessLayer.HrComponentStorage(this.container.Resolve<IHRMgr>(), idEmployee, compId, range, x => msgSerive.ShowError(x));

            // The summary table is created as a POCO proxy over the column settings, the range and
            // the storage for component 15571.
            return ViewModelSource.Create(() => new Absence.SummaryTableViewModel(summaryAttrs, rng, componentFactory(idEmployee, 15571, rng), reportMgr, idEmployee));
        }

        public void Update()
        {
            // Forces the model check through the event manager and discards the result, so only
            // the selector's messages and warningOnSave are refreshed.
            CanSave(false, out _,true);
        }
    }
}
