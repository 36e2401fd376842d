/*
 * Declares the contract for a model that registers one absence for one employee. The employee,
 * absence kind, reason and downtime payment are chosen through void Change methods, so later calls
 * carry only dates, an hourly flag and an absence id. A check reports whether those dates can be
 * saved, and save, confirm and remove then act by absence id. Date constraints, enabled days, work
 * hours and vacation balance are read through the same model.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Common.ApplicationLayer.Absences;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration;
using PrilaDex.Payroll.Interfaces.Business;
using static PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.AbsenceRegistrationEnums;
using static PrilaDex.Payroll.Common.BusinessLayer.AbsenceDAL;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models
{
    public interface IAbsenceModel
    {
        IEmplData Employee { get; }
        string AbsenceName { get; }
        string AbsenceReason { get; }
        string AbsenceReasonWarning { get; }
        List<string> calendarDayAbsences { get; }

        void ChangeEmp(int empId);
        double DailyHoursNorm { get; }
        void ChangeAbsence(string absenceName);
        void ChangeAbsenceReason(string reason, int reasonId);
        VacationBalanceData ReadVacationBalance();
        VacationDuration GetNumberOfWorkDays(DateTime startDate, DateTime endDate, bool isHourly);
        /// <summary>
        /// Takes the same dates, hourly flag and absence id as SaveAbsence, so the same values can
        /// be passed to both. Any implementation must assign all three out results on every return
        /// path.
        /// </summary>
        bool CheckIfAbsenceCanBeSaved(DateTime startDate, DateTime endDate, out string message,
            out EventErrorCode errorCode, out ConflictData[] conflictedAbsences,
            bool IsHourly, int absenceId);
        int SaveAbsence(DateTime startDate, DateTime endDate, bool IsHourly, int absenceId);
        bool RemoveAbsence(int absenceId);
        bool ConfirmAbsence(int absenceId);
        AbsenceData[] GetAbsences();   
        void AddSavedAbsece(int instanceId, IEnumerable<DictionaryElement> absenceReasons);
        IEventInstance AddSavedAbsece(int instanceId);
        void ClearAbsences();

        PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces.DateConstraints GetDateConstraints(int instanceId);
        bool IsDayEnabled(DateTime date);

        bool HasPermissionToExecuteEvent();
        DateRange GetEmployeeWorkHours(DateTime date);
        double PaymentForDowntime { get;}
        double ReadPaymentForDowntimeFromStateRepo(long instanceId);
        void ChangePaymentForDowntime(double payment);
    }
}
