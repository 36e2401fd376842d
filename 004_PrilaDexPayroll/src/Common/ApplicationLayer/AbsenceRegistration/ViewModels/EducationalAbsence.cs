/*
 * Implements a parental-leave absence by joining a date-range selector and a child selector to an
 * EducationalAbsenceModel, which loads, checks, saves, confirms and removes the events. The
 * constructor builds both selectors, fills them from an existing event or loads the employee's
 * possible dates, and only then subscribes to date changes. Each valid date change on an existing
 * event is checked again through CanSave and reported to the owner through absenceEdited when the
 * model sees an edit. CanSave also copies the model's error or warning into the date selector. The
 * summary table is built from the selected range and a fixed set of column settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Parental;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;
using DevExpress.Mvvm.POCO;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class EducationalAbsence : IParentalModel
    {
        private readonly IAbsenceStatesRepo absenceStatesRepo;
        private readonly IHRMgr hrMgr;
        private readonly IReportMgr reportMgr;
        private int idEmployee;
        private EducationalAbsenceModel educationalAbsenceModel;
        /// <summary>
        /// Owner callback invoked when a valid date change turns an existing event into an edited
        /// one.
        /// </summary>
        private readonly Action absenceEdited;

        public virtual bool IsSaved { get; set; }

        /// <summary>
        /// Column display settings for the summary table, keyed by component id. The first four
        /// columns are hidden in the short version and the last three are shown.
        /// </summary>
        private readonly Dictionary<int, SummaryColDisplayConfig> summaryAttrs = new Dictionary<int, SummaryColDisplayConfig> {
            {15494, new SummaryColDisplayConfig { IsColEnabled = true, IsVisibleInShortVersion = false, StrColName = "Średnia podstawa składek z tytułu urlopu wychowawczego", InitialWidth = 120}},

            {15493, new SummaryColDisplayConfig { IsColEnabled = true, IsVisibleInShortVersion = false, StrColName = "Minimalna podstawa wymiaru skł. na ubezp. emer. i rent.", InitialWidth = 120}},

            {15491, new SummaryColDisplayConfig {IsColEnabled = true, IsVisibleInShortVersion = false, StrColName = "Maksymalna podstawa wymiaru skł. na ubezp. emer.\r\ni rent.", InitialWidth = 120}},

            {15492, new SummaryColDisplayConfig { IsColEnabled = true, IsVisibleInShortVersion = false, StrColName = "Podstawa skł. na ub. emer. i rent z tyt.urlopu wychowawczego", InitialWidth = 130}},
            {8427, new SummaryColDisplayConfig {IsColEnabled = true, IsVisibleInShortVersion = true, StrColName = "Imię dziecka" }},
            {8431, new SummaryColDisplayConfig {IsColEnabled = true, IsVisibleInShortVersion = true, StrColName = "Nazwisko dziecka" }},
            {16126, new SummaryColDisplayConfig {IsColEnabled = true, IsVisibleInShortVersion = true, StrColName = "Data urodzenia dziecka" }}

        };

        public string AbsenceName { get; } = "Urlop wychowawczy";

        public bool HasSummaryTable => true;

		public virtual DateRangeWithSelector SelectDateVM { get; set; }

		public virtual bool IsAnotherTypeInsurance { get; set; }

		public virtual DateTime? PeriodToAnotherTypeInsurance { get; set; }

		public virtual IParentalAdditionalModel AnotherTypeViewModel { get; set; }

		public virtual SelectChildViewmodel SelectChildVM { get; set; }


        public EducationalAbsence(
            int idEmpl,
            bool isSaved,
            IHRMgr hrMgr,
            IAbsenceStatesRepo absenceStatesRepo,
            IEventsModel eventsModel,
            IEventMgr eventMgr,
            IReportMgr reportMgr,
            IEventInstance eventInstance,
            DateRange selectedRange,
            System.Action absenceEdited)
        {
            idEmployee = idEmpl;
            this.absenceStatesRepo = absenceStatesRepo;
            this.hrMgr = hrMgr;
            this.reportMgr = reportMgr;
            this.absenceEdited = absenceEdited;
            AnotherTypeViewModel = null;


            // Both selectors are created through ViewModelSource so that their virtual properties
            // raise notifications and run their On...Changed handlers.
            SelectDateVM = ViewModelSource.Create(() => new DateRangeWithSelector(eventsModel, idEmpl, selectedRange, true));
            SelectChildVM = ViewModelSource.Create(() => new SelectChildViewmodel(true));

            educationalAbsenceModel = new EducationalAbsenceModel(hrMgr, eventMgr, eventsModel, absenceStatesRepo, idEmployee);
            // Loading happens before the handler is attached below. Dates read from an existing
            // event therefore do not trigger DateRangeChanging.
            ReadDataFromEvent(eventInstance);

            SelectDateVM.OnDateChangedAction += this.DateRangeChanging;
            IsSaved = isSaved;
        }

        private void ReadDataFromEvent(IEventInstance eventInstance)
        {
            if (eventInstance != null)
            {
                // The model fills the child selector and returns the stored range. The instance's
                // own constraints are then applied to the date editor.
                educationalAbsenceModel.GetDateFromEvent(eventInstance, out var from, out var to, SelectChildVM);
                SelectDateVM.ApplicationPeriodFrom = from;
                SelectDateVM.ApplicationPeriodTo = to;
                this.SelectDateVM.SetDateEditFromInstance(eventInstance);
            }
            else
            {
                // A new absence gets only the employee's possible begin and end dates.
                SelectDateVM.SetBeginAndEndPossibleDate(this.idEmployee);
            }
        }

        public int[] GetEventIds()
        {
            return educationalAbsenceModel.GetEventIds();
        }

        public void ChangeEmp(int employeeId)
        {
            idEmployee = employeeId;
            // Child data always belongs to one employee, so it is cleared before the model
            // switches.
            SelectChildVM.ClearData();

            educationalAbsenceModel.ChangeEmp(idEmployee);
            // If the new employee has no event, the selector is collapsed and its minimum dates
            // are reloaded for that employee.
            if (!educationalAbsenceModel.HasEvent())
            {
                SelectDateVM.IsExpanded = false;
                this.SelectDateVM.SetBeginAndEndPossibleDate(idEmployee);
            }
        }

        /// <summary>
        /// Acts only for an existing event: a passing non-forced check that the model reports as a
        /// change notifies the owner.
        /// </summary>
        public void DateRangeChanging()
        {
            ConflictData[] conflict;
            if (educationalAbsenceModel.HasEvent())
                if (CanSave(false, out conflict, false))
                    if (educationalAbsenceModel.IsEditAndChange(false, SelectChildVM))
                        absenceEdited?.Invoke();
        }

        public bool CanSave(bool toConfirmed, out ConflictData[] conflictedAbsences, bool forceCanSaveViaEventMgr = false)
        {
            string message = null, warningMsg = null;
            bool show = false;
            // The model checks the dates and the child selection. It returns an error message, a
            // warning, whether to show them, and any conflicting absences.
            var result = educationalAbsenceModel.CanSaveEvents(SelectDateVM.ApplicationPeriodFrom, SelectDateVM.ApplicationPeriodTo, SelectChildVM, out message, out warningMsg, out show, out conflictedAbsences, forceCanSaveViaEventMgr);

            bool canSave = SelectDateVM.CanBeSaved() && result;
            if (show)
            {
                // When saving is allowed, the error message is set, and an empty one clears it.
                // The warning is used only when there is no error.
                if (canSave)
                {
                    SelectDateVM.SetErrorMessage(message);
                    if (string.IsNullOrEmpty(message))
                        SelectDateVM.SetWarningMessage(warningMsg);
                }
                else
                {
                    // When saving is blocked, the error wins over the warning. With neither
                    // message, the display is cleared through an empty warning.
                    if (!string.IsNullOrEmpty(message))
                    {
                        SelectDateVM.SetErrorMessage(message);
                    }
                    else if (!string.IsNullOrEmpty(warningMsg))
                    {
                        SelectDateVM.SetWarningMessage(warningMsg);
                    }
                    else
                    {
                        SelectDateVM.SetWarningMessage("");
                    }
                }
            }

            // A valid range still returns false unless the model also reports the absence as
            // edited and changed.
            return canSave && educationalAbsenceModel.IsEditAndChange(toConfirmed, SelectChildVM);
        }

        public bool HasEventsConfirmed => educationalAbsenceModel.HasEventsConfirmed;

        public bool CanRemoveEvents()
        {
            // Removal is allowed only when the begin date is editable. A null selector or null
            // constraints give false.
            if (SelectDateVM?.DateConst?.CanEditBegin == true)
                return true;

            return false;
        }

        public bool Save()
        {
            return true;
        }

        public void Clear()
        {
            IsSaved = false;
            SelectDateVM.Clear();
            SelectChildVM.ClearData();
            // Resets the saved flag and all three parts: the date selector, the child selection
            // and the model.
            educationalAbsenceModel.Clear();
        }

        public bool SaveEvents(out string message)
        {
            bool result = educationalAbsenceModel.SaveEvents(SelectDateVM.ApplicationPeriodFrom, SelectDateVM.ApplicationPeriodTo, SelectChildVM, out message);
            // IsSaved is set only on success, and a failed save leaves it unchanged.
            if (result)
            {
                IsSaved = true;
            }

            return result;
        }

        public bool ConfirmEvents(out string message)
        {
            return educationalAbsenceModel.ConfirmEvents(out message);
        }

        public bool RemoveEvents(out string message)
        {
            return educationalAbsenceModel.RemoveEvents(out message);
        }

        public DateTime? GetFirstDate()
        {
            return SelectDateVM?.ApplicationPeriodFrom;
        }

        public DateTime? GetLastDate()
        {
            return SelectDateVM?.ApplicationPeriodTo;
        }

        public SummaryTableViewModel GetSummaryTable()
        {
            var firstDate = GetFirstDate();
            var lastDate = GetLastDate();

            // No table is built without an employee id of at least 1 and both dates.
            if (this.idEmployee < 1 || !firstDate.HasValue || !lastDate.HasValue)
                return null;

            var rng = new DateRange(firstDate.Value, lastDate.Value);
            var msgSerive = new PrilaDex.Common.Styles.Generic.Services.SageMessageBoxServiceBase();

            // Builds component storage for an employee, component and range, and shows its errors
            // through the message box service.
            Func<int, int, DateRange, IHrComponentStorage> componentFactory = (idEmployee, compId, range) => new PrilaDex.Payroll.BusinessLayer.HrComponentStorage(hrMgr, idEmployee, compId, range, x => msgSerive.ShowError(x));
            var ret = ViewModelSource.Create(() => new SummaryTableViewModel(summaryAttrs, rng, componentFactory(idEmployee, 15490, rng), reportMgr, idEmployee, false));

            return ret;
        }

        /// <summary>
        /// To wywołujemy w momencie, gdy chcemy zaktualizować po zmianie pracownika lub daty
        /// </summary>
        public void Update()
        {
            // Forces the check through the event manager and discards the result. The call is made
            // for the messages it writes into SelectDateVM.
            CanSave(false, out ConflictData[] conflictData, true);
        }
    }
}
