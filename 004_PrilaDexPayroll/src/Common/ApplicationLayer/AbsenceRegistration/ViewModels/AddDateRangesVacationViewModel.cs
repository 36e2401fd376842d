/*
 * Manages vacation date ranges plus one optional hourly time range, and shows leave balances read
 * from the absence model. Each range reports date edits through UpdateOnAnyDateChange, which
 * recomputes overlaps, hours, days by norm and conflicting absences. The hourly range is offered
 * only for "Urlop wypoczynkowy", when less than one daily norm of leave hours is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Interfaces.Cpp;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class AddDateRangesVacationViewModel : AddDateRangesOtherViewModel
    {
        public AddDateRangesVacationViewModel(IAbsenceModel absenceModel, IMainFrame mainFrame)
            : base(absenceModel, mainFrame)
        {
            TimeRangeVm = ViewModelSource.Create(() => new TimeRangeViewModel(absenceModel, mainFrame, UpdateOnAnyDateChange));
        }

        /// <summary>
        /// The hourly range joins the ordered list only while it is checked, so day totals and
        /// conflicts ignore it otherwise.
        /// </summary>
        protected override IEnumerable<DateRangeViewModel> AllRanges
        {
            get
            {
                return IsTimeRangeChecked
                           ? DateRangeVMs.Concat(new[] { TimeRangeVm }).OrderBy(x => x.Begin)
                           : DateRangeVMs.OrderBy(x => x.Begin);
            }
        }

        public virtual TimeRangeViewModel TimeRangeVm { get; set; }
        public virtual double AvailableLeaveDays { get; set; }
        public virtual double AvailableLeaveHours { get; set; }
        public virtual double OverdueLeaveDays { get; set; }
        public virtual double OnDemandLeaveDays { get; set; }
        public virtual bool IsHourlyAbsenceVisible { get; set; }

        /// <summary>
        /// Hiding the hourly option unchecks it, and that in turn replaces TimeRangeVm with a fresh
        /// instance.
        /// </summary>
        protected void OnIsHourlyAbsenceVisibleChanged()
        {
            if (!IsHourlyAbsenceVisible)
                IsTimeRangeChecked = false;
        }

        /// <summary>
        /// Unchecking discards the entered times by creating a new range; checking only refreshes
        /// the existing one.
        /// </summary>
        protected void OnIsTimeRangeCheckedChanged()
        {
            if (!IsTimeRangeChecked)
                TimeRangeVm = CreateTimeRange();
            else
                TimeRangeVm.Update(false);
        }

        public override void AddRange()
        {
            var newRange = ViewModelSource.Create(() => new DateRangeViewModel(absenceModel, mainFrame, UpdateOnAnyDateChange));
            DateRangeVMs.Add(newRange);
        }

        /// <summary>
        /// The balance is read before the base update, so later visibility checks use the figures
        /// for the current employee and type.
        /// </summary>
        public override void Update(bool employeeChanged, int instanceId = 0)
        {
            ReadAndUpdateLeaveHours();

            base.Update(employeeChanged, instanceId);
        }

        public override bool AreRangesValidToSave()
        {
            if(IsTimeRangeChecked)
            {
                if(!TimeRangeVm.CanBeSaved())
                    return false;
            }
            
            // If there is not exactly one date range, or that range is filled in, every date range
            // must be savable. A single empty date range leaves the decision to the time range, so
            // an empty date row plus valid times can be saved.
            return DateRangeVMs.Count() != 1 || !DateRangeVMs.First().IsRangeEmpty()
                       ? DateRangeVMs.All(x => x.CanBeSaved())
                       : TimeRangeVm.CanBeSaved();
        }

        public override void ClearRanges()
        {
            // A new time range is created before the base clears the date ranges.
            TimeRangeVm = CreateTimeRange();
            base.ClearRanges();
        }

        protected void ReadAndUpdateLeaveHours()
        {
            VacationBalanceData data = absenceModel.ReadVacationBalance();


            AvailableLeaveDays = data.VacationDaysLeft;
            AvailableLeaveHours = data.VacationHoursLeft;
            OverdueLeaveDays = data.VacationOverdueDays;
            // -1 marks that the on-demand figure does not apply to the current type.
            OnDemandLeaveDays = absenceModel.AbsenceName == "Urlop wypoczynkowy na żądanie" ? data.VacationOnDemandDaysLeft : -1;
        }

        protected TimeRangeViewModel CreateTimeRange()
        {
            return ViewModelSource.Create(() => new TimeRangeViewModel(absenceModel, mainFrame, UpdateOnAnyDateChange));
        }

        protected override void CalculateOverlaps()
        {
            base.CalculateOverlaps();

            TimeRangeVm.RemoveOverlapError();

            // The result of Any is discarded, and the scan stops at the first date range for which
            // CheckIfOverlaps returns true.
            DateRangeVMs.Any(TimeRangeVm.CheckIfOverlaps);
        }

        protected override void UpdateOnAnyDateChange()
        {
            // The flag lets bulk changes skip recalculation on each range edit.
            if (!executeUpdateOnChange)
                return;

            CalculateOverlaps();

            isEdited = true;

            // Only savable date ranges count towards the hours used for the hourly-visibility
            // decision.
            var rangeHours = DateRangeVMs.Where(x => x.CanBeSaved()).Sum(x => x.Hours);
            IsHourlyAbsenceVisible = GetHourlyVisibility(rangeHours);

            // Time-range hours are added whenever that range is savable, whereas days below count
            // it only while checked, through AllRanges.
            AbsentHours = TimeRangeVm.CanBeSaved() ? rangeHours + TimeRangeVm.Hours : rangeHours;

            AbsentDays = AllRanges.Where(x=>x.CanBeSaved()).Sum(x => x.DaysByNorm);

            ConflictedAbsences = AllRanges.SelectMany(x => x.ConflictedAbsences).OrderBy(x => x.DateBegin).ToObservableCollection();
            this.RaisePropertyChanged(x => x.IsConflictTableVisible);
        }
        protected virtual bool GetHourlyVisibility(double rangeHours)
        {
            if (absenceModel.AbsenceName != "Urlop wypoczynkowy")
                return false;

            double availableHours = AvailableLeaveHours - rangeHours;
            if (availableHours < 0.01)
                return false;

            // Worked example: 10 hours available, 8 in ranges, daily norm 8. That leaves 2 hours,
            // and 8 - 2 = 6 > 0.01, so the option is shown. With exactly 8 hours left it is
            // hidden, and with nothing left it is hidden by the check above.
            return absenceModel.DailyHoursNorm - availableHours > 0.01;
        }
    }
}
