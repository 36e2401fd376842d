/*
 * Keeps an editable list of absence date-range rows for one absence and derives the totals and
 * conflicts from them. Each row is created with UpdateOnAnyDateChange as its callback, so any row
 * edit recomputes the overlap marks, the hour and day totals and the sorted conflict list. Update
 * refreshes every row with that callback muted, then recomputes once. Save and Confirm refresh
 * first, then act on the rows in Begin order. The list is kept non-empty: the constructor,
 * DeleteRange and ClearRanges each leave at least one row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Enums;
using Lorvomex.Common.Defs.Extensions;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class AddDateRangesOtherViewModel
    {
        protected readonly IAbsenceModel absenceModel;
        protected readonly IMainFrame mainFrame;
        /// <summary>
        /// Gate for UpdateOnAnyDateChange, cleared by Update so the rows' own callbacks do not
        /// trigger one recalculation per row.
        /// </summary>
        protected bool executeUpdateOnChange;
        protected bool isEdited;
        /// <summary>
        /// Rows without a Begin sort before all dated rows, because a null nullable DateTime orders
        /// first.
        /// </summary>
        protected virtual IEnumerable<DateRangeViewModel> AllRanges => DateRangeVMs.OrderBy(x => x.Begin);

        public bool IsConfirmed { get; protected set; }

        public virtual ObservableCollection<DateRangeViewModel> DateRangeVMs { get; set; }

        public virtual double AbsentDays { get; set; }

        public virtual double AbsentHours { get; set; }

        public virtual string AbsentHoursAndMinutes { get; set; }

        public virtual string AbsentDaysSummary { get; set; }

        public virtual ObservableCollection<ConflictData> ConflictedAbsences { get; set; }

        public virtual bool IsConflictTableVisible => ConflictedAbsences.Any();

        public virtual bool BeginOrEndEnabled { get; set; }

        public virtual bool BeginOrEndBlocked { get; set; }

        public virtual bool IsAbsenceExternalEdited { get; set; }

        public virtual bool IsHourlyOnly { get; set; }

        public virtual bool IsTimeRangeChecked { get; set; }

        public AddDateRangesOtherViewModel(IAbsenceModel absenceModel, IMainFrame mainFrame)
        {
            this.absenceModel = absenceModel;
            this.mainFrame = mainFrame;
            DateRangeVMs = new ObservableCollection<DateRangeViewModel>();
            ConflictedAbsences = new ObservableCollection<ConflictData>();
            executeUpdateOnChange = true;
            // PresetRanges depends on this row, since it calls Last() on the collection.
            AddRange();
        }

        /// <summary>
        /// Presets the given ranges, one row each: the first fills the empty row, every further
        /// one gets a row of its own.
        /// </summary>
        public void PresetRanges(IEnumerable<DateRange> ranges)
        {
            // A null argument presets nothing; for two ranges on a fresh model, the first fills
            // the empty row and the second adds a row.
            foreach (var range in ranges ?? new List<DateRange>())
            {
                if (DateRangeVMs.Last().Begin.HasValue)
                    AddRange();
                DateRangeVMs.Last().Begin = range.Begin;
                DateRangeVMs.Last().End = range.End;
            }
        }

        public DateTime? GetFirstDate() => AllRanges.FirstOrDefault(date => date.Begin.HasValue && date.End.HasValue)?.Begin?.Date;

        /// <summary>
        /// This takes the End of the complete row that begins last, so with overlapping rows it can
        /// differ from the latest End.
        /// </summary>
        public DateTime? GetLastDate() => AllRanges.LastOrDefault(date => date.Begin.HasValue && date.End.HasValue)?.End?.Date;

        /// <summary>
        /// DevExpress POCO proxies call On&lt;Property&gt;Changed methods by convention, so this
        /// runs on each AbsentHours change when the class is built through ViewModelSource.
        /// </summary>
        protected void OnAbsentHoursChanged() => ConvertDoubleToHoursAndMinues();

        protected void OnAbsentDaysChanged() => ConvertDoubleToAbsentDaysSummary();

        /// <summary>
        /// The singular form is used only when the value is exactly 1, so 1 gives "1 dzień" and 2.5
        /// gives "2.5 dni" (decimal separator per current culture).
        /// </summary>
        public void ConvertDoubleToAbsentDaysSummary() => AbsentDaysSummary = $"{AbsentDays} {(AbsentDays != 1d ? "dni" : "dzień")}";

        private void ConvertDoubleToHoursAndMinues()
        {
            var time = TimeSpan.FromHours(AbsentHours);
            // The whole hours are counted in total, so 25.5 hours is shown as "25 godz. 30 min".
            AbsentHoursAndMinutes = $"{(int)time.TotalHours} godz. {time.Minutes} min";
        }

        public virtual void AddRange()
        {
            // IsHourlyOnly is read only when a row is added; rows added earlier keep their type.
            var range = IsHourlyOnly 
                ? ViewModelSource.Create(() => new TimeRangeViewModel(absenceModel, mainFrame, UpdateOnAnyDateChange)) 
                : ViewModelSource.Create(() => new DateRangeViewModel(absenceModel, mainFrame, UpdateOnAnyDateChange));

            DateRangeVMs.Add(range);
            range.IncludeWarning = absenceModel.AbsenceName == "Spóźnienie";
        }

        public void DeleteRange(DateRangeViewModel item)
        {
            DateRangeVMs.Remove(item);
            if (!DateRangeVMs.Any())
                AddRange();
            UpdateOnAnyDateChange();
        }

        public virtual bool Save()
        {
            // Refreshes all rows before the checks, so validation sees current data.
            Update(false);

            if (AreRangesValidToSave())
                return AllRanges.Where(x => x.CanBeSaved()).All(x => x.SaveOrUpdate());

            return false;
        }

        public virtual bool Confirm()
        {
            // Confirmation happens only after every row saved; it also stops at the first failing
            // row.
            var result = Save();
            if (!result)
                return false;

            return AllRanges.Where(x => x.CanBeSaved()).All(x => x.Confirm());
        }

        public virtual void Update(bool employeeChanged = false, int instanceId = 0)
        {
            executeUpdateOnChange = false;

            foreach (var dateRangeVm in AllRanges)
                dateRangeVm.Update(employeeChanged);

            executeUpdateOnChange = true;
            // One recalculation replaces the per-row callbacks muted above.
            UpdateOnAnyDateChange();
        }

        public virtual void UpdateOnCalendarChange(SigOptCodes changeType, IEventInstance instance, ISageMessageBoxService msgService, Action close)
        {
            // Skipped while any row is mid-edit, and for events of other employees.
            if (!AllRanges.Any(x => x.ChangeInProgres) 
                && instance?.IdPracownika == absenceModel.Employee?.id)
                Update(false);
        }

        public virtual bool AreRangesValidToSave() => DateRangeVMs.All(x => x.CanBeSaved());

        public virtual bool AreRangesValidToConfirm() => AreRangesValidToSave();

        public virtual void ClearRanges()
        {
            DateRangeVMs.Clear();
            AddRange();
            UpdateOnAnyDateChange();
        }

        protected virtual void CalculateOverlaps()
        {
            foreach (var rangeToCheck in DateRangeVMs)
            {
                // Marks are cleared first so a row that no longer overlaps loses its old error.
                rangeToCheck.RemoveOverlapError();
                var otherRangesVM = DateRangeVMs.Where(other => !ReferenceEquals(other, rangeToCheck));

                // For "Spóźnienie" rows with no overlap, rows sharing a Begin date are checked
                // too; that call is made only for its effect on the row.
                if (!otherRangesVM.Any(rangeToCheck.CheckIfOverlaps)
                    && absenceModel.AbsenceName == "Spóźnienie")
                    otherRangesVM.Any(rangeToCheck.CheckIfBeginDatesAreSame);
            }
        }

        protected virtual void UpdateOnAnyDateChange()
        {
            if (!executeUpdateOnChange)
                return;

            isEdited = true;

            // Runs before the totals, because CanBeSaved below may depend on the overlap marks.
            CalculateOverlaps();

            AbsentHours = DateRangeVMs.Where(x => x.CanBeSaved()).Sum(x => x.Hours);
            // Absences listed in calendarDayAbsences count DaysByNorm; all others count
            // TouchedWorkDays.
            AbsentDays = absenceModel.calendarDayAbsences.Contains(absenceModel.AbsenceName)
                ? DateRangeVMs.Where(x => x.CanBeSaved()).Sum(x => x.DaysByNorm)
                : DateRangeVMs.Where(x => x.CanBeSaved()).Sum(x => x.TouchedWorkDays);
            ConflictedAbsences = AllRanges.SelectMany(x => x.ConflictedAbsences).OrderBy(x => x.DateBegin)
                .ToObservableCollection();
            // IsConflictTableVisible is computed, so its change must be raised by hand after
            // replacing the collection.
            this.RaisePropertyChanged(x => x.IsConflictTableVisible);
        }
    }
}
