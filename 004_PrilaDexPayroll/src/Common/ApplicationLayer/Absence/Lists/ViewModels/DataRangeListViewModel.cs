/*
 * Holds a month-based date range for the absence list: the begin date is snapped to the first of
 * its month and the end date to its last day. The On...Changed methods follow DevExpress POCO
 * naming, so a proxy made by ViewModelSource.Create calls them after a property set; each compares
 * against a shadow field, revalidates and raises AbsenceDateSelectionChanged when the value
 * differs.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels
{
    using DevExpress.Mvvm;
    using System;

    public class DataRangeListViewModel
    {
        private DateTime? _absenceBeginDate;

        private DateTime? _absenceEndDate;

        public event EventHandler AbsenceDateSelectionChanged;

        public virtual bool IsDateErrorVisible { get; set; }

        public virtual DateTime? AbsenceBeginDate { get; set; }

        public virtual DateTime? AbsenceEndDate { get; set; }

        protected void OnAbsenceBeginDateChanged()
        {
            if (this._absenceBeginDate != this.AbsenceBeginDate)
            {
                // The shadow keeps the date as it was set, before snapping to the first.
                this._absenceBeginDate = this.AbsenceBeginDate;
                this.AbsenceBeginDate = this.AbsenceBeginDate != null ? new DateTime?(new DateTime(this.AbsenceBeginDate.Value.Year, this.AbsenceBeginDate.Value.Month, 1)) : this.AbsenceBeginDate;
                this.ValidateDate();
                if (this.AbsenceDateSelectionChanged != null)
                {
                    this.AbsenceDateSelectionChanged(this, EventArgs.Empty);
                }
            }
        }

        protected void OnAbsenceEndDateChanged()
        {
            // DaysInMonth gives the last day, so a February date becomes the 29th in a leap year
            // and the 28th otherwise. The shadow stores this snapped value, so the reassignment
            // below re-enters this handler, finds no difference and stops.
            var endOfTheMonth = this.AbsenceEndDate != null ? new DateTime?(new DateTime(this.AbsenceEndDate.Value.Year, this.AbsenceEndDate.Value.Month, DateTime.DaysInMonth(this.AbsenceEndDate.Value.Year, this.AbsenceEndDate.Value.Month))) : this.AbsenceEndDate;

            if (this._absenceEndDate != endOfTheMonth)
            {
                this._absenceEndDate = endOfTheMonth;
                this.AbsenceEndDate = endOfTheMonth;
                this.ValidateDate();
                if (this.AbsenceDateSelectionChanged != null)
                {
                    this.AbsenceDateSelectionChanged(this, EventArgs.Empty);
                }
            }
        }

        public void ValidateDate()
        {
            // Only begin after end is an error; equal dates or a missing one leave the flag off.
            this.IsDateErrorVisible = this.AbsenceBeginDate.HasValue && this.AbsenceEndDate.HasValue && this.AbsenceBeginDate.Value > this.AbsenceEndDate.Value;
        }
    }
}
