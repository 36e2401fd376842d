/*
 * Declares the contract for a model that registers a set of parental-leave events for one
 * employee. The employee is selected with ChangeEmp and the events are tested with CanSave, then
 * saved, confirmed or removed, with failures reported as false and an out message. A second model
 * with its own save check can be attached through AnotherTypeViewModel.
 */
using System;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.AbsenceModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration;
using static PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.AbsenceRegistrationEnums;
using static PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable.SummaryTableCell;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces
{
    public interface IParentalModel
    {
        string AbsenceName { get; }
        IParentalAdditionalModel AnotherTypeViewModel { get; set; }
        bool HasEventsConfirmed { get; }
        bool HasSummaryTable { get; }

        void ChangeEmp(int employeeId);
        /// <summary>
        /// Unlike the check in IAbsenceModel, this one hands back no message or error code, only
        /// the conflicting absences.
        /// </summary>
        bool CanSave(bool toConfirmed, out ConflictData[] conflictedAbsences, bool forceCanSaveViaEventMgr);
        bool Save();
        void Clear();
        bool SaveEvents(out string message);
        bool ConfirmEvents(out string message);
        DateTime? GetFirstDate();
        DateTime? GetLastDate();
        bool RemoveEvents(out string message);
        SummaryTableViewModel GetSummaryTable();
        bool CanRemoveEvents();
        void Update();
        int[] GetEventIds();
    }
}
