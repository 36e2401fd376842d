/*
 * Declares the contract for a model that edits a sick-leave record for one employee and reports
 * what has changed in it. Values are written one at a time through SetData, keyed by
 * SickLeaveData, and HasDataChanged, HasDatesChanged and HasEventChanged report differences. The
 * change check returns a message, a warning flag and the conflicting absences. Events are then
 * saved, updated, confirmed or removed, each returning false with an out message on failure. HR
 * values are read through ReadHrData and written through three Save…HrData methods.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.AbsenceModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ReasonsForAbsence;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absences;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces
{    
    public interface ISickLeavesModel
    {
        int? InstanceId { get; set; }
        string RehabilitationBenefitString { get; }
        bool HasDatesChanged { get; }
        bool HasEventChanged { get; }
        bool HasEvents { get; }
        bool HasEventsConfirmed { get; }
        bool IsAllInstancesInActivePeriod { get; }

        /// <summary>
        /// The value is typed object, so nothing at compile time ties a SickLeaveData key to the
        /// type of the value passed with it; the same holds for SetData.
        /// </summary>
        bool HasDataChanged(SickLeaveData type, object value);
        bool HasInstance(long instId);
        bool IsFromEzla(IEventInstance instance, int compId, int attrId);

        void Clear();
        void ChangeSickLeave(string sickLeaveName);
        void ChangeEmp(int empId);
        void SetHospitalStayAndSickLeaveDates(DateTime? dateFrom, DateTime? dateTo, int hospitalDays, DateTime? childBirthdate, int years);
        void SetData(SickLeaveData type, object value);
        void SetInstances(out string eventName);
        void GetEmpData(out IEmplData empData);
        void GetDates(out DateTime? from, out DateTime? to);
        void GetInstance(out IEventInstance instance, string instanceType);
        int[] GetInstanceIds();
        SummaryTableViewModel GetSummaryTable();
        bool CanRemoveEvents();

        /// <summary>
        /// The waiting-period flag and its two dates match the three parameters that UpdateEvents
        /// takes.
        /// </summary>
        bool CheckIfSickLeaveCanBeChanged(out string message, out bool isWarning, 
            bool isChildOrMemberCareValid, bool isWaitingPeriod, DateTime? waitingPeriodDateFrom, DateTime? waitingPeriodDateTo, out ConflictData[] conflictedAbsences);
        bool SaveEvents(out string message);
        bool RemoveEvents(out string message);
        bool UpdateEvents(out string message, 
            bool isWaitingPeriod, DateTime? waitingPeriodDateFrom, DateTime? waitingPeriodDateTo);
        bool ConfirmEvents(out string message);

        bool ReadHrData(out List<string> values, out string value, int compId, int attrId, out string message, bool allRange = false);
        bool SaveInstances();
        bool SaveMedicalHrData(string series, string number, DictionaryElement relationshipCode, DateTime? familyMemberBirthdate);
        bool SaveBenefitHrData(DictionaryElement sickCode, bool isRehabilitationBenefit);
        bool SaveEmployeeInWaitingPeriodHrData(DateTime? from, DateTime? to);
        bool ReadEmployeeInWaitingPeriod(DateTime? dateFrom, DateTime? dateTo, out DateTime? cDateFrom, out DateTime? cDateTo);

        IEnumerable<DictionaryElement> ReadDictionary(DictionaryName dictName);
        DateConstraints GetDatesConstraints();
        bool IsDayEnabled(DateTime date);

        bool HasPermissionToExecuteEvent();
    }
    /// <summary>
    /// None is 0, so an unassigned UpdateEventAction field reads as None.
    /// </summary>
    public enum UpdateEventAction
    {
        None,
        ToRemove,
        ToUpdate,
        ToAdd
    }
    /// <summary>
    /// The members split into the parameter sets of the three Save…HrData methods. SickCode and
    /// RehabilitationBenefit belong to SaveBenefitHrData; Series, Number, RelationshipCode and
    /// FamilyMemberBirthdate to SaveMedicalHrData; and the two waiting-period dates to
    /// SaveEmployeeInWaitingPeriodHrData.
    /// </summary>
    public enum SickLeaveData
    {
        SickCode,
        RehabilitationBenefit,
        Series,
        Number,
        RelationshipCode,
        FamilyMemberBirthdate,
        WaitingPeriodDateFrom,
        WaitingPeriodDateTo
    }
}
