/*
 * Manages a single absence event for one employee, of the definition looked up in AbsenceMappings,
 * through checking, saving, removing and confirming it, and also handles the child's name, surname
 * and birthday attached to it. The event is held in baseInstance. A cache key of definition id and
 * dates, together with the last check result, lets CanSaveEvents skip repeated checks through
 * IEventsModel. Child data goes through the HR manager's component values when the instance is
 * closed, and otherwise through absenceStatesRepo related entries. GetDateFromEvent loads an
 * existing instance and enters edit mode. IsEditAndChange compares the current state against the
 * child fields and cache key that the other methods maintain.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration;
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
    public class EducationalAbsenceModel
    {
        private int idEmployee;

        /// <summary>
        /// Stays 0 when the mapping lacks the key, and then CanSaveEvents and SaveEvents always
        /// return false.
        /// </summary>
        private int idEventDef;

        private readonly IAbsenceStatesRepo absenceStatesRepo;

        private readonly IEventsModel eventsModel;

        private readonly IHRMgr hRMgr;

        private IEventInstance baseInstance;

        private IEventMgr eventMgr;

        /// <summary>
        /// Key of the last check as (definition id, from, to). CanSaveEvents sets it, and so does
        /// GetDateFromEvent from the stored dates.
        /// </summary>
        private Tuple<int, DateTime, DateTime> baseInstanceTupleLastCheck;

        /// <summary>
        /// Result of the last check made for the key in baseInstanceTupleLastCheck.
        /// </summary>
        private bool isBaseInstanceValid;

        /// <summary>
        /// Conflicting event ids from the last full check. It is null until the first such check,
        /// so the cache shortcut in CanSaveEvents cannot be taken before then.
        /// </summary>
        private List<int> conflictedBaseEventIds;

        /// <summary>
        /// Guard against overlapping checks: while it is true, CanSaveEvents returns false at once.
        /// </summary>
        private bool isStillChecking;

        /// <summary>
        /// Set only by GetDateFromEvent for a non-null instance. While it is false, IsEditAndChange
        /// reports a change.
        /// </summary>
        private bool isEditMode;

        /// <summary>
        /// Child values as last read or saved, compared against the view model in IsEditAndChange.
        /// </summary>
        private DateTime? childBirthdayDate;

        private string childName = string.Empty;

        private string childSurname = string.Empty;

        /// <summary>
        /// True only when an instance is loaded and it is closed.
        /// </summary>
        public bool HasEventsConfirmed
        {
            get
            {
                if (baseInstance != null)
                {
                    return baseInstance.IsClosed;
                }
                return false;
            }
        }

        public EducationalAbsenceModel(IHRMgr hRMgr, IEventMgr eventMgr, IEventsModel eventsModel, IAbsenceStatesRepo absenceStatesRepo, int idEmployee)
        {
            this.hRMgr = hRMgr;
            this.eventMgr = eventMgr;
            this.eventsModel = eventsModel;
            this.absenceStatesRepo = absenceStatesRepo;
            this.idEmployee = idEmployee;
            if (AbsenceMappings.ParentaLeaveToEventId.ContainsKey("Urlop wychowawczy"))
            {
                idEventDef = AbsenceMappings.ParentaLeaveToEventId["Urlop wychowawczy"];
            }
        }

        /// <summary>
        /// Sets the employee to 0, so later checks, saves, removals and confirmations return false
        /// until ChangeEmp. The child fields and the conflict list are kept.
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
        /// Drops the cached check so the next CanSaveEvents asks eventsModel again for the new
        /// employee. baseInstance is kept.
        /// </summary>
        public void ChangeEmp(int employeeId)
        {
            baseInstanceTupleLastCheck = null;
            isBaseInstanceValid = false;
            idEmployee = employeeId;
            hRMgr.FreeValues();
        }

        /// <summary>
        /// Returns whether the period can be saved. The result comes from the cache when the
        /// definition and both dates match the last check and forceCanSaveViaEventMgr is false.
        /// Otherwise it comes from CanUpdateEvent for a loaded instance or CanAddEvent for a new
        /// one. wasChecked is true only when eventsModel was actually asked.
        /// </summary>
        public bool CanSaveEvents(DateTime? applicationPeriodFrom, DateTime? applicationPeriodTo, SelectChildViewmodel selectChildVM, out string message, out string warningMessage, out bool wasChecked, out ConflictData[] conflictedAbsences, bool forceCanSaveViaEventMgr)
        {
            message = null;
            warningMessage = null;
            wasChecked = false;
            conflictedAbsences = Array.Empty<ConflictData>();
            // These early returns leave wasChecked false and the conflict list empty, and they do
            // not touch the cache.
            if (idEmployee < 1 || !applicationPeriodFrom.HasValue || !applicationPeriodTo.HasValue || isStillChecking)
            {
                return false;
            }
            isStillChecking = true;
            if (idEventDef > 0)
            {
                // Example: two calls with the same from and to dates. The first stores the key and
                // the conflicts. The second returns the stored isBaseInstanceValid and those
                // conflicts without calling eventsModel.
                if (!forceCanSaveViaEventMgr && baseInstanceTupleLastCheck != null && conflictedBaseEventIds != null)
                {
                    Tuple<int, DateTime, DateTime> tuple = baseInstanceTupleLastCheck;
                    if (tuple.Item1 == idEventDef && tuple.Item2 == applicationPeriodFrom.Value && tuple.Item3 == applicationPeriodTo.Value)
                    {
                        isStillChecking = false;
                        conflictedAbsences = ToConflictedData(conflictedBaseEventIds);
                        return isBaseInstanceValid;
                    }
                }
                // The key is stored before the check so that a repeat call with this range reuses
                // the outcome, whether it passes or fails.
                baseInstanceTupleLastCheck = new Tuple<int, DateTime, DateTime>(idEventDef, applicationPeriodFrom.Value, applicationPeriodTo.Value);
                conflictedBaseEventIds = new List<int>();
                wasChecked = true;
                AbsenceRegistrationEnums.EventErrorCode errorCode = AbsenceRegistrationEnums.EventErrorCode.ERROR_IEV_UNKNOWNDEF;
                // A loaded instance is checked as an update of itself, and without one the check
                // is for adding a new event.
                if (baseInstance != null)
                {
                    if (eventsModel.CanUpdateEvent(baseInstance, applicationPeriodFrom.Value, applicationPeriodTo.Value, out message, out warningMessage, out errorCode, out conflictedBaseEventIds))
                    {
                        isBaseInstanceValid = true;
                        isStillChecking = false;
                        return true;
                    }
                    isBaseInstanceValid = false;
                }
                else
                {
                    if (eventsModel.CanAddEvent(idEmployee, idEventDef, applicationPeriodFrom.Value, applicationPeriodTo.Value, out message, out warningMessage, out errorCode, out conflictedBaseEventIds))
                    {
                        isBaseInstanceValid = true;
                        isStillChecking = false;
                        return true;
                    }
                    isBaseInstanceValid = false;
                }
                // Conflicts are converted only on failure, so a successful check always returns an
                // empty conflict array.
                conflictedAbsences = ToConflictedData(conflictedBaseEventIds);
            }
            // Reached when idEventDef is not positive or when the check failed.
            isStillChecking = false;
            return false;
        }

        public int[] GetEventIds()
        {
            // The lifted comparison is false when baseInstance is null, which gives the empty
            // array.
            if (baseInstance?.IdInst > 0)
            {
                return new int[1] { (int)baseInstance.IdInst };
            }
            return Array.Empty<int>();
        }

        /// <summary>
        /// Loads an instance for editing and passes its dates and child data out. A null instance
        /// clears baseInstance but leaves edit mode and the cache as they were.
        /// </summary>
        public void GetDateFromEvent(IEventInstance eventInstance, out DateTime? beginDate, out DateTime? endDate, SelectChildViewmodel selectChildVM)
        {
            beginDate = (endDate = null);
            baseInstance = eventInstance;
            if (baseInstance != null)
            {
                if (eventInstance.DataOd.HasValue && eventInstance.DataDo.HasValue)
                {
                    // Seeding the cache with the stored dates makes a later check of the unchanged
                    // range return true without eventsModel, once conflictedBaseEventIds is
                    // non-null.
                    baseInstanceTupleLastCheck = new Tuple<int, DateTime, DateTime>((int)eventInstance.IdDef, eventInstance.DataOd.Value, eventInstance.DataDo.Value);
                    isBaseInstanceValid = true;
                }
                isEditMode = true;
                beginDate = baseInstance.DataOd;
                endDate = baseInstance.DataDo;
                ReadHrData(baseInstance, selectChildVM);
            }
        }

        public bool HasEvent()
        {
            return baseInstance != null;
        }

        /// <summary>
        /// Returns true when anything differs from what was loaded or saved. It compares the
        /// instance's stored dates with the last checked range, which detects a range checked after
        /// loading. It also compares the child fields with the view model, where null and empty
        /// strings count as equal. When toConfirmed is set, an instance that is still open also
        /// counts as a change.
        /// </summary>
        public bool IsEditAndChange(bool toConfirmed, SelectChildViewmodel selectChildVM)
        {
            if (!isEditMode)
            {
                return true;
            }
            bool flag = true;
            if (baseInstance != null)
            {
                // The dates are compared only when the cached key has the same definition id.
                // Otherwise flag stays true and the dates are not compared.
                if (baseInstance.IdDef == baseInstanceTupleLastCheck?.Item1)
                {
                    flag = flag && baseInstance.DataOd == baseInstanceTupleLastCheck?.Item2 && baseInstance.DataDo == baseInstanceTupleLastCheck?.Item3;
                }
            }
            return !(flag && selectChildVM.BirthdayDate == childBirthdayDate && ((string.IsNullOrEmpty(selectChildVM.Name) && string.IsNullOrEmpty(childName)) || (!string.IsNullOrEmpty(selectChildVM.Name) && selectChildVM.Name.Equals(childName))) && ((string.IsNullOrEmpty(selectChildVM.Surname) && string.IsNullOrEmpty(childSurname)) || (!string.IsNullOrEmpty(selectChildVM.Surname) && selectChildVM.Surname.Equals(childSurname))) && (!toConfirmed || baseInstance.IsClosed));
        }

        /// <summary>
        /// Adds or updates the event and then writes the child data. It does not consult the cached
        /// check result.
        /// </summary>
        public bool SaveEvents(DateTime? applicationPeriodFrom, DateTime? applicationPeriodTo, SelectChildViewmodel selectChildVM, out string message)
        {
            message = null;
            if (idEmployee < 1 || !applicationPeriodFrom.HasValue || !applicationPeriodTo.HasValue)
            {
                return false;
            }
            if (idEventDef > 0)
            {
                if (baseInstance != null)
                {
                    // The instance's dates are set before UpdateEventWithScope receives it.
                    baseInstance.DataOd = applicationPeriodFrom.Value;
                    baseInstance.DataDo = applicationPeriodTo.Value;
                    eventsModel.UpdateEventWithScope(baseInstance, applicationPeriodFrom.Value, applicationPeriodTo.Value);
                }
                else
                {
                    // The new instance becomes baseInstance, so a later save updates it instead of
                    // adding another event.
                    baseInstance = eventsModel.SaveEvent(idEmployee, idEventDef, applicationPeriodFrom.Value, applicationPeriodTo.Value);
                }
                SaveHrData(baseInstance, selectChildVM);
                return baseInstance != null;
            }
            return false;
        }

        /// <summary>
        /// With no loaded instance there is nothing to remove and the call reports success.
        /// baseInstance is not cleared after removal.
        /// </summary>
        public bool RemoveEvents(out string message)
        {
            message = null;
            if (idEmployee < 1)
            {
                return false;
            }
            if (baseInstance != null)
            {
                if (!eventsModel.RemoveEventWithScope(baseInstance))
                {
                    message = AbsenceRegistrationResources.AbsenceRemoveError;
                    return false;
                }
                // Linked states are removed only after eventsModel has removed the event.
                absenceStatesRepo.RemoveLinkedInstances((int)baseInstance.IdInst);
            }
            return true;
        }

        /// <summary>
        /// For a closed instance, writes into the HR component value whose event id matches the
        /// instance. For an open instance, stores the values as related entries in
        /// absenceStatesRepo and updates the child fields.
        /// </summary>
        private void SaveHrData(IEventInstance additionalInstance, SelectChildViewmodel selectChildVM)
        {
            if (additionalInstance == null || selectChildVM == null)
            {
                return;
            }
            if (additionalInstance.IsClosed)
            {
                // Values are freed first so the manager is loaded only with this employee and
                // component.
                hRMgr.FreeValues();
                hRMgr.SetEmpId(additionalInstance.IdPracownika);
                hRMgr.AddHRComponent(15490L);
                // Missing dates widen the loaded range to the full DateTime range.
                DateTime fromDate = additionalInstance.DataOd ?? DateTime.MinValue;
                DateTime toDate = additionalInstance.DataDo ?? DateTime.MaxValue;
                hRMgr.LoadValues(fromDate, toDate);
                IHRComponent component = null;
                IHRValue value = null;
                hRMgr.GetComponent(out component, 15490L);
                if (component.GetValuesCount() <= 0)
                {
                    return;
                }
                // Value indices run from 1 to the count. Only the first value whose event id
                // matches is written, and if none matches nothing is saved.
                for (int num = 1; num <= component.GetValuesCount(); num++)
                {
                    if (component.GetEventID(num) == additionalInstance.IdInst)
                    {
                        component.GetValue(out value, num, component.GetAttribIndexById(8427));
                        // The name, surname and date are written whenever the attribute exists,
                        // including when the stored value is empty.
                        if (value != null)
                        {
                            childName = (value.StrValue = selectChildVM.Name);
                            component.SetValue(value, num, component.GetAttribIndexById(8427));
                        }
                        component.GetValue(out value, num, component.GetAttribIndexById(8431));
                        if (value != null)
                        {
                            childSurname = (value.StrValue = selectChildVM.Surname);
                            component.SetValue(value, num, component.GetAttribIndexById(8431));
                        }
                        component.GetValue(out value, num, component.GetAttribIndexById(16126));
                        if (value != null)
                        {
                            value.date = (childBirthdayDate = selectChildVM.BirthdayDate);
                            component.SetValue(value, num, component.GetAttribIndexById(16126));
                        }
                        hRMgr.SaveValues();
                        break;
                    }
                }
            }
            else
            {
                // Five entries are written: three under component 15490 and two under 14349, which
                // reuses the name and birthday with attribute ids 8427 and 8318.
                absenceStatesRepo.SaveRelatedHrData((int)additionalInstance.IdInst, 15490, 8427, selectChildVM.Name);
                absenceStatesRepo.SaveRelatedHrData((int)additionalInstance.IdInst, 15490, 8431, selectChildVM.Surname);
                absenceStatesRepo.SaveRelatedHrData((int)additionalInstance.IdInst, 15490, 16126, selectChildVM.BirthdayDate);
                absenceStatesRepo.SaveRelatedHrData((int)additionalInstance.IdInst, 14349, 8427, selectChildVM.Name);
                absenceStatesRepo.SaveRelatedHrData((int)additionalInstance.IdInst, 14349, 8318, selectChildVM.BirthdayDate);
                // Null names become empty here, so IsEditAndChange treats them as unchanged.
                childName = selectChildVM.Name ?? string.Empty;
                childSurname = selectChildVM.Surname ?? string.Empty;
                childBirthdayDate = selectChildVM.BirthdayDate;
            }
        }

        /// <summary>
        /// Mirrors SaveHrData. For a closed instance, only non-empty stored values overwrite the
        /// view model and child fields. For an open instance, only the 15490 entries are read.
        /// </summary>
        private void ReadHrData(IEventInstance additionalInstance, SelectChildViewmodel selectChildVM)
        {
            if (additionalInstance == null || selectChildVM == null)
            {
                return;
            }
            if (additionalInstance.IsClosed)
            {
                hRMgr.FreeValues();
                hRMgr.SetEmpId(additionalInstance.IdPracownika);
                hRMgr.AddHRComponent(15490L);
                DateTime fromDate = additionalInstance.DataOd ?? DateTime.MinValue;
                DateTime toDate = additionalInstance.DataDo ?? DateTime.MaxValue;
                hRMgr.LoadValues(fromDate, toDate);
                IHRComponent component = null;
                IHRValue value = null;
                hRMgr.GetComponent(out component, 15490L);
                if (component.GetValuesCount() <= 0)
                {
                    return;
                }
                for (int num = 1; num <= component.GetValuesCount(); num++)
                {
                    if (component.GetEventID(num) == additionalInstance.IdInst)
                    {
                        component.GetValue(out value, num, component.GetAttribIndexById(8427));
                        if (value != null && !string.IsNullOrEmpty(value.StrValue))
                        {
                            selectChildVM.Name = (childName = value.StrValue);
                        }
                        component.GetValue(out value, num, component.GetAttribIndexById(8431));
                        if (value != null && !string.IsNullOrEmpty(value.StrValue))
                        {
                            selectChildVM.Surname = (childSurname = value.StrValue);
                        }
                        component.GetValue(out value, num, component.GetAttribIndexById(16126));
                        if (value != null && value.date.HasValue)
                        {
                            selectChildVM.BirthdayDate = (childBirthdayDate = value.date);
                        }
                        break;
                    }
                }
                return;
            }
            IAbsenceStates absenceStates = absenceStatesRepo.ReadRelatedHrDataOrNull((int)additionalInstance.IdInst, 15490, 8427);
            // A missing entry clears the name, and the surname below, to empty.
            selectChildVM.Name = (childName = ((absenceStates != null) ? absenceStates.Value : string.Empty));
            absenceStates = absenceStatesRepo.ReadRelatedHrDataOrNull((int)additionalInstance.IdInst, 15490, 8431);
            selectChildVM.Surname = (childSurname = ((absenceStates != null) ? absenceStates.Value : string.Empty));
            // With no birthday entry, the view model's date and childBirthdayDate are left
            // unchanged. An entry that cannot be parsed sets both to null.
            absenceStates = absenceStatesRepo.ReadRelatedHrDataOrNull((int)additionalInstance.IdInst, 15490, 16126);
            if (absenceStates != null)
            {
                if (DateTime.TryParse(absenceStates.Value, out var result))
                {
                    selectChildVM.BirthdayDate = (childBirthdayDate = result);
                }
                else
                {
                    selectChildVM.BirthdayDate = (childBirthdayDate = null);
                }
            }
        }

        /// <summary>
        /// Returns false with AbsenceExecuteError when executing or reloading the instance fails.
        /// With no instance loaded it succeeds.
        /// </summary>
        public bool ConfirmEvents(out string message)
        {
            bool flag = true;
            message = null;
            if (idEmployee < 1)
            {
                return false;
            }
            if (!(flag & ConfirmEvent(ref baseInstance)))
            {
                message = AbsenceRegistrationResources.AbsenceExecuteError;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Executes the event and then reloads it, so baseInstance reflects the new state, such as
        /// IsClosed. If the reload fails, false is returned and the old instance is kept.
        /// </summary>
        private bool ConfirmEvent(ref IEventInstance instance)
        {
            if (instance != null)
            {
                if (!eventsModel.ExecuteEvent(instance) || !eventsModel.GetEventById(instance.IdInst, out var eventInstance))
                {
                    return false;
                }
                instance = eventInstance;
            }
            return true;
        }

        /// <summary>
        /// A null list counts as empty, and ids whose lookup fails are skipped. Each conflict is
        /// created through DevExpress ViewModelSource and carries the absence name and dates.
        /// </summary>
        private ConflictData[] ToConflictedData(List<int> conflictedIds)
        {
            return (from x in (from id in conflictedIds ?? new List<int>()
                               select GetEventById(id))
                    where x != null
                    select ViewModelSource.Create(() => new ConflictData(GetAbsenceName(x.IdDef), x.DataOd.Value, x.DataDo.Value))).ToArray();
        }

        private IEventInstance GetEventById(int eventId)
        {
            // Returns null when the lookup fails, which ToConflictedData relies on to drop the id.
            if (!eventsModel.GetEventById(eventId, out var eventInstance))
            {
                return null;
            }
            return eventInstance;
        }

        private string GetAbsenceName(long defId)
        {
            return eventsModel.GetAbsenceName(defId);
        }
    }
}
