/*
 * Registers, validates, saves, confirms and removes one parental-leave-with-work event for an
 * employee, plus the working-time template attached to it as an extra action. The caller loads an
 * existing instance with GetDateFromEvent or starts empty, checks candidate dates with
 * CanSaveEvents, then calls SaveEvents, ConfirmEvents or RemoveEvents. All of these share
 * baseInstance, the employee id and a one-entry cache of the last checked definition and dates.
 * IsEditAndChange compares the loaded instance with that cache to tell whether anything has
 * changed.
 */
#pragma warning disable 1591
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Parental
{
    public class ParentalWithWorkModel
    {
        private readonly IAbsenceStatesRepo absenceStatesRepo;
        private readonly IEventsModel eventsModel;
        /// <summary>
        /// Action definition whose AuxData1 carries a template id; it links the event to the chosen
        /// working-time template when saving and loading.
        /// </summary>
        private readonly int idDefAkcjiWithTemplate = 28626; //Szablon okresu fakultatywnego I etapu urlopu
        private int idEmployee;
        private int idEventDef;

        private IEventInstance baseInstance;
        private IEventMgr eventMgr;

        //ostatni sprawdzony instance
        private Tuple<int, DateTime, DateTime> baseInstanceTupleLastCheck;
        private bool isBaseInstanceValid = false;

        /// <summary>
        /// Set while CanSaveEvents runs; a call made while it is set returns false without
        /// checking.
        /// </summary>
        private bool isStillChecking;
        private bool isEditMode;

        private List<ITemplate> templates;
        private List<int> conflictedBaseEventIds;

        #region Local method
        public ParentalWithWorkModel(List<ITemplate> templates,
            IEventMgr eventMgr,
            IEventsModel eventsModel,
            IAbsenceStatesRepo absenceStatesRepo,
            int idEmployee)
        {
            this.templates = templates;
            this.eventMgr = eventMgr;
            this.eventsModel = eventsModel;
            this.absenceStatesRepo = absenceStatesRepo;
            this.idEmployee = idEmployee;

            // If the mapping has no entry, idEventDef stays 0, and CanSaveEvents and SaveEvents
            // then always return false.
            if (AbsenceMappings.ParentaLeaveToEventId.ContainsKey("Urlop rodzicielski łączony z pracą"))
                this.idEventDef = AbsenceMappings.ParentaLeaveToEventId["Urlop rodzicielski łączony z pracą"];
        }

        private string GetAbsenceName(long defId)
        {
            return eventsModel.GetAbsenceName(defId);
        }

        private IEventInstance GetEventById(int eventId)
        {
            IEventInstance instance;
            if (!eventsModel.GetEventById(eventId, out instance))
                return null;
            else
                return instance;
        }
        private ConflictData[] ToConflictedData(List<int> conflictedIds)
        {
            // Ids whose lookup fails are dropped, so the result can be shorter than the id list; a
            // null list gives an empty array.
            var conflictedBaseEvents = (conflictedIds ?? new List<int>()).Select(GetEventById).Where(x => x != null).ToList();
            return conflictedBaseEvents
                .Select(x =>
                ViewModelSource.Create(() => new ConflictData(
                    GetAbsenceName(x.IdDef),
                    x.DataOd.Value,
                    x.DataDo.Value)))
                .ToArray();
        }
        #endregion
        public bool HasEventsConfirmed
        {
            get
            {
                return baseInstance != null && baseInstance.IsClosed;
            }
        }

        /// <summary>
        /// Clears the edit state and the validation cache; the template list and
        /// conflictedBaseEventIds are kept.
        /// </summary>
        public void Clear()
        {
            isEditMode = false;
            isStillChecking = false;
            idEmployee = 0;
            baseInstance = null;
            baseInstanceTupleLastCheck = null;
            isBaseInstanceValid = false;
        }

        /// <summary>
        /// Drops the cached result so the next check goes to the events model for the new employee;
        /// baseInstance is kept.
        /// </summary>
        public void ChangeEmp(int employeeId)
        {
            baseInstanceTupleLastCheck = null;
            isBaseInstanceValid = false;
            this.idEmployee = employeeId;
        }

        /// <summary>
        /// Returns false without checking, and with wasChecked false, when the employee, either
        /// date or the template is missing, when a check is already running, or when idEventDef is
        /// 0.
        /// </summary>
        public bool CanSaveEvents(DateTime? applicationPeriodFrom, DateTime? applicationPeriodTo, SelectChildViewmodel selectChildVM, ITemplate selectedWorkingTime, out string error, out string warning, out bool wasChecked, out ConflictData[] conflictedAbsences, bool forceCanSaveViaEventMgr)
        {
            wasChecked = false;
            error = null;
            warning = null;
            conflictedAbsences = new ConflictData[0];
            if (this.idEmployee < 1 || applicationPeriodFrom.HasValue == false || applicationPeriodTo.HasValue == false || this.isStillChecking || selectedWorkingTime == null)
                return false;
            isStillChecking = true;

            if (this.idEventDef > 0)
            {
                // A cache hit needs the same definition and both dates, and a conflict list from
                // an earlier check. The selected template is not part of the key, so
                // forceCanSaveViaEventMgr is needed to recheck after it changes.
                if (!forceCanSaveViaEventMgr && baseInstanceTupleLastCheck != null && conflictedBaseEventIds != null
                    && baseInstanceTupleLastCheck.Item1 == this.idEventDef
                    && baseInstanceTupleLastCheck.Item2 == applicationPeriodFrom.Value
                    && baseInstanceTupleLastCheck.Item3 == applicationPeriodTo.Value)
                {
                    isStillChecking = false;
                    conflictedAbsences = ToConflictedData(conflictedBaseEventIds);
                    return isBaseInstanceValid;
                }
                // The key is stored before the model call, so a failed check is also cached and
                // returns false again for the same dates.
                baseInstanceTupleLastCheck = new Tuple<int, DateTime, DateTime>(this.idEventDef, applicationPeriodFrom.Value, applicationPeriodTo.Value);
                conflictedBaseEventIds = new List<int>();

                wasChecked = true;
                AbsenceRegistrationEnums.EventErrorCode errorCode = AbsenceRegistrationEnums.EventErrorCode.ERROR_IEV_UNKNOWNDEF;

                var additionalActions = new Dictionary<int, int>();
                additionalActions.Add(this.idDefAkcjiWithTemplate, selectedWorkingTime.Id);

                // A loaded instance is checked as an update of that instance. Without one, a new
                // event is checked together with the template action.
                if (baseInstance != null)
                {
                    if (eventsModel.CanUpdateEvent(baseInstance,
                        applicationPeriodFrom.Value,
                        applicationPeriodTo.Value,
                        out error, out warning, out errorCode,
                        out conflictedBaseEventIds))
                    {
                        isBaseInstanceValid = true;
                        isStillChecking = false;
                        return true;
                    }
                    isBaseInstanceValid = false;
                }
                else
                {
                    if (eventsModel.CanAddEventWithScope(this.idEmployee,
                        this.idEventDef, applicationPeriodFrom.Value,
                        applicationPeriodTo.Value,
                        out error, out warning,
                        out errorCode,
                        out conflictedBaseEventIds,
                        additionalActions))
                    {
                        isBaseInstanceValid = true;
                        isStillChecking = false;
                        return true;
                    }
                    isBaseInstanceValid = false;
                }
                // Conflicts are only turned into display data on failure; a successful check
                // returns an empty array.
                conflictedAbsences = ToConflictedData(conflictedBaseEventIds);
            }
            isStillChecking = false;
            return false;
        }

        public int[] GetEventIds()
        {
            // A null baseInstance makes the comparison false, so the method returns an empty
            // array.
            if (this.baseInstance?.IdInst > 0)
                return new int[] { (int)baseInstance.IdInst };

            return new int[0];
        }

        /// <summary>
        /// Loads an instance for editing and returns the template linked through its template
        /// action, or null if there is no instance, no dates or no such action.
        /// </summary>
        public ITemplate GetDateFromEvent(IEventInstance eventInstance, out DateTime? beginDate, out DateTime? endDate)
        {
            beginDate = endDate = null;
            this.baseInstance = eventInstance;
            this.isEditMode = this.baseInstance != null;
            if (this.baseInstance != null)
            {
                this.isEditMode = true;
                beginDate = this.baseInstance.DataOd;
                endDate = this.baseInstance.DataDo;

                if (beginDate.HasValue && endDate.HasValue)
                {
                    // The cache is seeded with the instance's own definition and dates.
                    // CanSaveEvents still queries the model until a conflict list exists, and gets
                    // a hit only if this definition equals idEventDef.
                    this.baseInstanceTupleLastCheck = new Tuple<int, DateTime, DateTime>((int)eventInstance.IdDef, beginDate.Value, endDate.Value);
                    this.isBaseInstanceValid = true;
                    // The event manager is pointed at the employee's calendar and the event's
                    // dates before the actions of that instance are read.
                    this.eventMgr.SetCalendar(eventInstance.IdPracownika);
                    this.eventMgr.AddEventDef(eventInstance.IdDef);

                    this.eventMgr.LoadEvents(beginDate.Value, endDate.Value);
                    // The loop runs over the zero-based range of the event's actions.
                    for (int i = 0; i < this.eventMgr.GetEventActionCount((int)eventInstance.IdInst); i++)
                    {
                        var action = this.eventMgr.GetEventAction((int)eventInstance.IdInst, i);
                        if (action.IdDefAkcja == this.idDefAkcjiWithTemplate)
                        {
                            // The first matching action decides. If no template in the list has
                            // that id, the result is null.
                            return templates.FirstOrDefault(x => x.Id == action.AuxData1);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true outside edit mode. In edit mode it returns true when the instance's
        /// definition or dates differ from the last checked key. For example, an instance from 1 to
        /// 10 checked for 1 to 10 gives result true, so the answer is toConfirmed and the instance
        /// not yet closed.
        /// </summary>
        public bool IsEditAndChange(bool toConfirmed)
        {
            if (this.isEditMode == false)
                return true;
            bool result = true;
            if (this.baseInstance != null)
            {
                result = result && this.baseInstance.IdDef == this.baseInstanceTupleLastCheck?.Item1 &&
                         this.baseInstance.DataOd == this.baseInstanceTupleLastCheck?.Item2 &&
                         this.baseInstance.DataDo == this.baseInstanceTupleLastCheck?.Item3;
            }
            // isEditMode is set only while baseInstance is set, so IsClosed is read on an instance.
            return result == false || (toConfirmed && !this.baseInstance.IsClosed);
        }

        public bool HasEvent()
        {
            return this.baseInstance != null;
        }

        public bool SaveEvents(DateTime? applicationPeriodFrom, DateTime? applicationPeriodTo, SelectChildViewmodel selectChildVM, ITemplate selectedWorkingTime, out string message)
        {
            message = null;
            // Returns false when the employee, either date or the template is missing. Unlike
            // CanSaveEvents, it does not look at the cached validation result.
            if (this.idEmployee < 1 || applicationPeriodFrom.HasValue == false || applicationPeriodTo.HasValue == false || selectedWorkingTime == null)
                return false;

            if (this.idEventDef > 0)
            {
                if (this.baseInstance != null)
                {
                    // The instance's dates are set before the update call, so afterwards they
                    // match the new dates.
                    this.baseInstance.DataOd = applicationPeriodFrom.Value;
                    this.baseInstance.DataDo = applicationPeriodTo.Value;
                    eventsModel.UpdateEventWithScope(this.baseInstance, applicationPeriodFrom.Value, applicationPeriodTo.Value);
                }
                else
                {
                    var additionalActions = new Dictionary<int, int>();
                    additionalActions.Add(this.idDefAkcjiWithTemplate, selectedWorkingTime.Id);
                    // The template action is added only when a new event is created; an update
                    // keeps the existing actions.
                    this.baseInstance = eventsModel.SaveEventWithScope(this.idEmployee, this.idEventDef, applicationPeriodFrom.Value, applicationPeriodTo.Value, additionalActions);
                }

                // The child's name, surname and birth date are stored against the instance after
                // each save; a null instance or child model skips this.
                SaveHrData(baseInstance, selectChildVM);

                // For a new event, success means the model returned an instance.
                return this.baseInstance != null;
            }
            return false;
        }

        public bool RemoveEvents(out string message)
        {
            message = null;
            if (this.idEmployee < 1)
                return false;

            // With no loaded instance there is nothing to remove, and the call returns true.
            if (this.baseInstance != null)
            {
                if (!eventsModel.RemoveEventWithScope(this.baseInstance))
                {
                    message = AbsenceRegistrationResources.AbsenceRemoveError;
                    return false;
                }

                // Linked instances are removed only after the event removal succeeds.
                absenceStatesRepo.RemoveLinkedInstances((int)baseInstance.IdInst);
            }

            return true;
        }

        private void SaveHrData(IEventInstance additionalInstance, SelectChildViewmodel selectChildVM)
        {
            if (additionalInstance == null || selectChildVM == null)
                return;

            absenceStatesRepo.SaveRelatedHrData((int)additionalInstance.IdInst, 15571, 8427, selectChildVM.Name);
            absenceStatesRepo.SaveRelatedHrData((int)additionalInstance.IdInst, 15571, 8431, selectChildVM.Surname);
            absenceStatesRepo.SaveRelatedHrData((int)additionalInstance.IdInst, 15571, 16126, selectChildVM.BirthdayDate);
        }

        public bool ConfirmEvents(out string message)
        {
            bool result = true;
            message = null;
            if (this.idEmployee < 1)
                return false;

            // ConfirmEvent may replace baseInstance through ref; with no instance it returns true
            // without doing anything.
            if (!(result &= ConfirmEvent(ref this.baseInstance)))
            {
                message = AbsenceRegistrationResources.AbsenceExecuteError;
                return false;
            }
            return result;
        }

        private bool ConfirmEvent(ref IEventInstance instance)
        {
            if (instance != null)
            {
                // The named action is deactivated before the event is executed.
                eventsModel.SetUnactiveAction(instance, new List<string>() { "Zestawienie rozliczenia zasiłków" });
                IEventInstance executedInstance;
                if (!eventsModel.ExecuteEvent(instance))
                    return false;
                // The instance is read back after execution so that baseInstance reflects the
                // executed state, which HasEventsConfirmed checks through IsClosed.
                if (!eventsModel.GetEventById(instance.IdInst, out executedInstance))
                    return false;
                instance = executedInstance;
            }
            return true;
        }

    }
}
#pragma warning restore 1591
