/*
 * Edits one existing absence in the date-range editor inherited from AddDateRangesOtherViewModel.
 * The constructor replaces the inherited ranges with a single time or date range view model built
 * from the model's first absence. It then runs Update with change handling off and marks the view
 * as unedited. Save and Confirm work on that one range. Calendar notifications either refresh the
 * view, flag an edit made elsewhere, or close the window when the absence is deleted elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Managment.Windows.ViewModels;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class EditDateRangesOtherViewModel : AddDateRangesOtherViewModel
    {
        /// <summary>
        /// Instance id of the edited absence, used to tell notifications about it apart from those
        /// about the employee's other absences.
        /// </summary>
        private readonly int editInstId;

        public EditDateRangesOtherViewModel(IAbsenceModel absenceModel, PrilaDex.Payroll.Interfaces.Cpp.IMainFrame mainFrame)
            : base(absenceModel, mainFrame)
        {
            this.executeUpdateOnChange = false;

            // The model must hold at least one absence, because a null from FirstOrDefault would
            // fail on the next line.
            var absence = absenceModel.GetAbsences().FirstOrDefault();
            this.IsConfirmed = absence.IsConfirmed;
            this.editInstId = absence.InstanceId;

            this.DateRangeVMs.Clear();
            this.IsHourlyOnly = absence.IsHourly;
            // Hourly absences get a TimeRangeViewModel and the rest get a DateRangeViewModel; both
            // report changes through UpdateOnAnyDateChange.
            var drb = absence.IsHourly
                ? ViewModelSource.Create(() => new TimeRangeViewModel(absenceModel, mainFrame, absence.InstanceId, absence.Range, UpdateOnAnyDateChange))
                : ViewModelSource.Create(() => new DateRangeViewModel(absenceModel, mainFrame, absence.InstanceId, absence.Range, UpdateOnAnyDateChange));
            this.DateRangeVMs.Add(drb);

            this.BeginOrEndEnabled = drb.DateConst.CanEdit;
            this.BeginOrEndBlocked = drb.DateConst.AnyBlocked;

            // Runs while executeUpdateOnChange is still off. isEdited is reset afterwards so that
            // this setup does not count as a user edit.
            this.Update();
            this.isEdited = false;
            this.executeUpdateOnChange = true;
        }

        public override bool Save()
        {
            this.Update();
            return this.AreRangesValidToSave()
                && this.DateRangeVMs.First().SaveOrUpdate();
        }

        public override bool Confirm()
        {
            this.Update();
            if (!this.AreRangesValidToConfirm())
            {
                return false;
            }

            var range = this.DateRangeVMs.First();
            // An absence that is already confirmed only needs saving; otherwise the range's
            // Confirm runs after a successful save.
            return range.SaveOrUpdate() && (this.IsConfirmed || range.Confirm());
        }

        public override void UpdateOnCalendarChange(PrilaDex.Payroll.Interfaces.Enums.SigOptCodes changeType, PrilaDex.Payroll.Interfaces.Business.IEventInstance instance, PrilaDex.Common.Styles.Generic.Services.ISageMessageBoxService msgService, Action close)
        {
            if (!this.AllRanges.Any(x => x.ChangeInProgres))
            {
                // When both ids are null they compare as equal, so such a notification is not
                // filtered out here.
                if (instance?.IdPracownika != absenceModel.Employee?.id)
                {
                    return;
                }

                if ((instance?.IdInst ?? 0) == editInstId)
                {
                    if (changeType == PrilaDex.Payroll.Interfaces.Enums.SigOptCodes.Delete)
                    {
                        msgService.ShowError("Nieobecność została usunięta przez innego użytkownika. Nastąpi zamknięcie okna.");
                        close();
                        return;
                    }

                    this.IsAbsenceExternalEdited = true;
                }
                else
                {
                    this.Update();
                }
            }
        }

        public override bool AreRangesValidToSave() => this.isEdited && this.DateRangeVMs.First().CanBeSaved();

        public override bool AreRangesValidToConfirm()
        {
            // With no changes, a saved but unconfirmed absence can still be confirmed, while an
            // already confirmed one cannot.
            if (!this.isEdited)
            {
                return !this.IsConfirmed;
            }

            return this.AreRangesValidToSave();
        }

        public override void ClearRanges() => this.DateRangeVMs.First().Remove();
    }
}
