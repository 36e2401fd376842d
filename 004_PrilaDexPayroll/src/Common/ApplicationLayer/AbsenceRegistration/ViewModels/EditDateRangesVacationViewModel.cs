/*
 * Edits one existing absence, taken as the first entry returned by the model, instead of adding
 * ranges. The constructor builds either an hourly time range or a single date range from it,
 * turning executeUpdateOnChange off while loading. It adds the absence's own days and hours to the
 * available leave and resets isEdited, so loading does not count as a change. Save, Confirm and
 * ClearRanges act only on the active range. Calendar notifications are ignored for other employees
 * and during this window's own changes; changes to other instances trigger a refresh, deletion of
 * this absence closes the window, and any other change to it sets IsAbsenceExternalEdited.
 */
using System;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Enums;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class EditDateRangesVacationViewModel : AddDateRangesVacationViewModel
    {
        /// <summary>
        /// Instance id of the edited absence, matched against incoming calendar notifications.
        /// </summary>
        private readonly int editInstId;

        public EditDateRangesVacationViewModel(IAbsenceModel absenceModel, IMainFrame mainFrame)
            : base(absenceModel, mainFrame)
        {
            executeUpdateOnChange = false;
            AbsenceData absence = absenceModel.GetAbsences().FirstOrDefault();
            IsConfirmed = absence.IsConfirmed;
            editInstId = absence.InstanceId;
            if (absence.IsHourly)
            {
                // Both range types get UpdateOnAnyDateChange as their callback, so every range
                // update reports back here.
                TimeRangeVm = ViewModelSource.Create(() => new TimeRangeViewModel(absenceModel, mainFrame, absence.InstanceId, absence.Range, UpdateOnAnyDateChange));
                IsHourlyAbsenceVisible = true;
                IsTimeRangeChecked = true;
                BeginOrEndEnabled = TimeRangeVm.DateConst.CanEdit;
                BeginOrEndBlocked = TimeRangeVm.DateConst.AnyBlocked;
            }
            else
            {
                DateRangeVMs.Clear();
                DateRangeViewModel absenceRange = ViewModelSource.Create(() => new DateRangeViewModel(absenceModel, mainFrame, absence.InstanceId, absence.Range, UpdateOnAnyDateChange));
                DateRangeVMs.Add(absenceRange);
                BeginOrEndEnabled = absenceRange.DateConst.CanEdit;
                BeginOrEndBlocked = absenceRange.DateConst.AnyBlocked;
            }
            ReadAndUpdateLeaveHours();
            Update(false, 0);
            AbsentDays = AllRanges.Sum(x => x.DaysByNorm);
            AbsentHours = AllRanges.Sum(x => x.Hours);
            // The absence's own totals are added to the available leave figures.
            AvailableLeaveDays += AbsentDays;
            AvailableLeaveHours += AbsentHours;
            isEdited = false;
            executeUpdateOnChange = true;
        }

        public override bool Save()
        {
            Update(false, 0);
            if (!AreRangesValidToSave())
                return false;
            return (IsTimeRangeChecked ? TimeRangeVm : DateRangeVMs.First()).SaveOrUpdate();
        }

        public override bool Confirm()
        {
            Update(false, 0);
            if (!AreRangesValidToConfirm())
                return false;
            DateRangeViewModel firstActiveRange = IsTimeRangeChecked ? TimeRangeVm : DateRangeVMs.First();
            // Saves first and confirms only when that succeeds and the absence is not already
            // confirmed.
            return firstActiveRange.SaveOrUpdate() && (IsConfirmed || firstActiveRange.Confirm());
        }

        public override void UpdateOnCalendarChange(
          SigOptCodes changeType, IEventInstance instance,  ISageMessageBoxService msgService, Action close)
        {
            // ChangeInProgres is true while this window is saving, confirming or removing, so
            // notifications caused by that are skipped.
            if (AllRanges.Any(x => x.ChangeInProgres) || (instance?.IdPracownika != absenceModel.Employee?.id))
                return;
            // A null instance is treated as id 0.
            if ((instance != null ? instance.IdInst : 0L) != editInstId)
                Update(false, 0);
            else if (changeType == SigOptCodes.D)
            {
                msgService.ShowError("Nieobecność została usunięta przez innego użytkownika. Nastąpi zamknięcie okna.");
                close();
            }
            else
                IsAbsenceExternalEdited = true;
        }

        public override bool AreRangesValidToSave()
        {
            if (!isEdited)
                return false;
            if (!IsTimeRangeChecked)
            {
                return DateRangeVMs.First().CanBeSaved();
            }
            return TimeRangeVm.CanBeSaved();
        }

        public override bool AreRangesValidToConfirm()
        {
            // With no edits, confirming is allowed only for an absence not yet confirmed.
            if (!isEdited)
                return !IsConfirmed;
            return AreRangesValidToSave();
        }

        /// <summary>
        /// Clearing deletes the edited absence through the model rather than emptying the fields.
        /// </summary>
        public override void ClearRanges()
        {
            (IsTimeRangeChecked ? TimeRangeVm : DateRangeVMs.First()).Remove();
        }

        /// <summary>
        /// Hourly visibility follows only the time-range checkbox; rangeHours is not used.
        /// </summary>
        protected override bool GetHourlyVisibility(double rangeHours) => IsTimeRangeChecked;
    }
}
