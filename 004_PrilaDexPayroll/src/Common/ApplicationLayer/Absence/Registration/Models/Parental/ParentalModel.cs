/*
 * Manages the one or two payroll absence events that make up a maternity or parental leave
 * application for one employee: a base event and, for the combined type, an additional event.
 * Callers validate a proposed period with CanSaveEvents. It maps the chosen leave type to event
 * definition ids, splits a combined period after its first 139 days, asks the events model whether
 * each part can be added or updated, and remembers the checked definition id and dates for each
 * part. For the combined type, SaveEvents writes those remembered dates, so it depends on a prior
 * check; it also stores the leave type, the child's data and the link between the two events.
 * GetTypeAndDateFromIntance loads an existing event and its linked events into the same fields for
 * editing, and RemoveEvents and ConfirmEvents act on whatever instances are loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using static PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.AbsenceRegistrationEnums;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Parental
{
    public class ParentalModel
    {
        private readonly IAbsenceStatesRepo absenceStatesRepo;

        private readonly IEventsModel eventsModel;

        /// <summary>
        /// Event loaded or saved for the second part of a combined leave; it stays null for
        /// single-part types and when the combined period fits inside the base part.
        /// </summary>
        private IEventInstance additionalInstance;

        /// <summary>
        /// Definition id, begin and end of the additional part, as last checked by CanSaveEvents or
        /// as read from a loaded event; null when no additional part applies. SaveEvents writes
        /// these dates, and IsEditAndChange compares the loaded event against them.
        /// </summary>
        private Tuple<int, DateTime, DateTime> additionalInstanceTupleLastCheck;

        /// <summary>
        /// Event for the first part. When no stored type is found, every loaded instance lands
        /// here, so the last one assigned wins.
        /// </summary>
        private IEventInstance baseInstance;

        /// <summary>
        /// Same triple for the base part; it is the cache key that lets CanSaveEvents skip
        /// repeating an unchanged check.
        /// </summary>
        private Tuple<int, DateTime, DateTime> baseInstanceTupleLastCheck;

        /// <summary>
        /// Conflicting event ids returned by the most recent events-model check, whichever part
        /// that check was for; the cache in CanSaveEvents is used only once this list exists.
        /// </summary>
        private List<int> conflictedBaseEventIds;

        private int idEmployee;

        /// <summary>
        /// Outcome of the last check of each part; a cached CanSaveEvents call for the combined
        /// type returns both flags ANDed together.
        /// </summary>
        private bool isAdditionalInstanceValid;

        private bool isBaseInstanceValid;

        /// <summary>
        /// Set once an existing event is loaded; outside edit mode IsEditAndChange always reports a
        /// change.
        /// </summary>
        private bool isEditMode;

        /// <summary>
        /// Guards CanSaveEvents against re-entry: a call arriving while it is set returns false at
        /// once, and each exit after it is set clears it again.
        /// </summary>
        private bool isStillChecking;

        private string GetAbsenceName(long defId)
        {
            return eventsModel.GetAbsenceName(defId);
        }

        /// <summary>
        /// Returns null instead of failing when the events model cannot find the id, so callers can
        /// filter out missing events.
        /// </summary>
        private IEventInstance GetEventById(int eventId)
        {
            IEventInstance instance;
            if (!eventsModel.GetEventById(eventId, out instance))
                return null;

            return instance;
        }

        /// <summary>
        /// Turns conflicting event ids into ConflictData view models carrying the absence name and
        /// period. A null list is treated as empty, and ids the events model cannot resolve are
        /// dropped, so the array may be shorter than the list. Each resolved event must have both
        /// dates set.
        /// </summary>
        private ConflictData[] ToConflictedData(List<int> conflictedIds)
        {
            return (from x in (conflictedIds ?? new List<int>()).Select(GetEventById) where x != null select ViewModelSource.Create(() => new ConflictData(GetAbsenceName(x.IdDef), x.DataOd.Value, x.DataDo.Value))).ToArray();
        }

        #region Constructor

        /// <summary>
        /// The application type list is kept only for GetTypeFromApplicationData; an employee id
        /// below 1 makes CanSaveEvents, SaveEvents, RemoveEvents and ConfirmEvents return false.
        /// </summary>
        public ParentalModel(ObservableCollection<DictionaryElement> typesOfApplication, IEventsModel eventsModel, IAbsenceStatesRepo absenceStatesRepo, int idEmployee)
        {
            this.eventsModel = eventsModel;
            this.absenceStatesRepo = absenceStatesRepo;
            this.idEmployee = idEmployee;
            TypesOfApplication = typesOfApplication;
        }

        #endregion

        #region Properties

        private ObservableCollection<DictionaryElement> TypesOfApplication { get; set; }

        #endregion

        #region Public

        /// <summary>
        /// Drops the loaded events, cached checks and edit mode, and zeroes the employee id so
        /// operations refuse until ChangeEmp sets one.
        /// </summary>
        public void Clear()
        {
            isEditMode = false;
            isStillChecking = false;
            idEmployee = 0;
            baseInstance = null;
            additionalInstance = null;
            baseInstanceTupleLastCheck = null;
            additionalInstanceTupleLastCheck = null;
            isBaseInstanceValid = false;
            isAdditionalInstanceValid = false;
        }
        /// <summary>
        /// Drops the cached check results so the next CanSaveEvents queries the events model for
        /// the new employee; loaded instances are kept.
        /// </summary>
        public void ChangeEmp(int employeeId)
        {
            baseInstanceTupleLastCheck = null;
            additionalInstanceTupleLastCheck = null;
            isBaseInstanceValid = false;
            isAdditionalInstanceValid = false;
            idEmployee = employeeId;
        }
        public bool HasEventsConfirmed
        {
            get
            {
                // True only when a base event exists and is closed and, if an additional event
                // exists, it is closed too; without a base it is false even if the additional
                // event is closed.
                var result = baseInstance?.IsClosed == true;

                if (additionalInstance != null)
                    result &= additionalInstance.IsClosed;

                return result;
            }
        }

        /// <summary>
        /// Validates the proposed period for the chosen leave type and reports the error, warning
        /// and conflicting absences from the events model. wasChecked is true only when the events
        /// model was actually asked; a repeat call with the same definition ids and dates returns
        /// the cached verdict unless forceCanSaveViaEventMgr is set. An existing instance is
        /// checked with CanUpdateEvent and a missing one with CanAddEvent. A leave type with no
        /// mapped definition id returns false without a check.
        /// </summary>
        public bool CanSaveEvents(DateTime? applicationPeriodFrom, DateTime? applicationPeriodTo, MaternityParentalEnum? selectedAbsenceType, SelectChildViewmodel selectChildVM, out string error, out string warning, out bool wasChecked, out ConflictData[] conflictedAbsences, bool forceCanSaveViaEventMgr)
        {
            error = null;
            warning = string.Empty;
            wasChecked = false;
            conflictedAbsences = Array.Empty<ConflictData>();

            // Missing input or a check already in progress gives false before any state changes,
            // with wasChecked left false.
            if (idEmployee < 1 || applicationPeriodFrom == null || applicationPeriodTo == null || isStillChecking || selectedAbsenceType == null)
                return false;

            isStillChecking = true;
            var idBaseEventDef = 0;
            var idAdditionalEventDef = 0;
            // Only the combined type yields both ids; other types yield just a base id, or none
            // when their name is absent from the mapping.
            GetIdDefZdarzen((int)selectedAbsenceType, out idBaseEventDef, out idAdditionalEventDef);

            if (idAdditionalEventDef > 0 && idBaseEventDef > 0)
            {
                // The base part runs from the start for at most 139 days past it, with the day
                // difference rounded to a whole number by Convert.ToInt32. Example: start S and
                // end S+200 give a base of S..S+139 and an additional part of S+140..S+200, while
                // end S+100 gives a base of S..S+100 and no additional part.
                var dateDiff = (applicationPeriodTo.Value - applicationPeriodFrom.Value).TotalDays;

                var basePeriod = new DateRange(applicationPeriodFrom.Value, applicationPeriodFrom.Value.AddDays(dateDiff > 139 ? 139 : Convert.ToInt32(dateDiff)));
                DateRange additionalPeriod = null;

                if (dateDiff > 139)
                    additionalPeriod = new DateRange(basePeriod.End.AddDays(1), applicationPeriodTo.Value);

                // Cache hit: the base definition and dates match the last check, and the
                // additional part is either absent now and before or equal to the last one. The
                // stored verdicts and conflicts are returned without asking the events model.
                if (!forceCanSaveViaEventMgr && baseInstanceTupleLastCheck != null && conflictedBaseEventIds != null && baseInstanceTupleLastCheck.Item1 == idBaseEventDef && baseInstanceTupleLastCheck.Item2 == basePeriod.Begin && baseInstanceTupleLastCheck.Item3 == basePeriod.End)
                {
                    if (additionalPeriod == null && additionalInstanceTupleLastCheck == null || additionalPeriod != null && additionalInstanceTupleLastCheck != null && additionalInstanceTupleLastCheck.Item1 == idAdditionalEventDef && additionalInstanceTupleLastCheck.Item2 == additionalPeriod.Begin && additionalInstanceTupleLastCheck.Item3 == additionalPeriod.End)
                    {
                        isStillChecking = false;
                        conflictedAbsences = ToConflictedData(conflictedBaseEventIds);
                        return isBaseInstanceValid && isAdditionalInstanceValid;
                    }
                }

                // The new triples are recorded before the check, so they remain even when the
                // check fails; SaveEvents later reads them as the dates to write.
                baseInstanceTupleLastCheck = new Tuple<int, DateTime, DateTime>(idBaseEventDef, basePeriod.Begin, basePeriod.End);
                additionalInstanceTupleLastCheck = additionalPeriod != null ? new Tuple<int, DateTime, DateTime>(idAdditionalEventDef, additionalPeriod.Begin, additionalPeriod.End) : null;
                conflictedBaseEventIds = new List<int>();

                wasChecked = true;

                var lastErrorCode = EventErrorCode.ERROR_IEV_UNKNOWNDEF;
                // The base part is checked first. Its failure returns at once, so the additional
                // part is not checked and its validity flag keeps its previous value.
                if (baseInstance != null)
                {
                    if (!eventsModel.CanUpdateEvent(baseInstance, basePeriod.Begin, basePeriod.End, out error, out warning, out lastErrorCode, out conflictedBaseEventIds))
                    {
                        isBaseInstanceValid = false;
                        isStillChecking = false;
                        var baseInstanceError = ToConflictedData(conflictedBaseEventIds);
                        conflictedAbsences = conflictedAbsences.Union(baseInstanceError).ToArray();
                        return false;
                    }

                    isBaseInstanceValid = true;
                }
                else
                {
                    if (!eventsModel.CanAddEvent(idEmployee, idBaseEventDef, basePeriod.Begin, basePeriod.End, out error, out warning, out lastErrorCode, out conflictedBaseEventIds))
                    {
                        isBaseInstanceValid = false;
                        isStillChecking = false;
                        var baseInstanceError = ToConflictedData(conflictedBaseEventIds);
                        conflictedAbsences = conflictedAbsences.Union(baseInstanceError).ToArray();
                        return false;
                    }

                    isBaseInstanceValid = true;
                }

                // A non-null additional triple means the period exceeded 139 days. Success returns
                // true; failure falls through with the conflicts of the additional check, which
                // replaced those of the base check.
                if (additionalInstanceTupleLastCheck != null)
                {
                    var additionalWarning = string.Empty;
                    // For an existing additional event, the warning output goes straight into
                    // warning. The add path below collects it in additionalWarning and copies it
                    // only when non-empty, otherwise keeping the base warning.
                    if (additionalInstance != null)
                    {
                        if (eventsModel.CanUpdateEvent(additionalInstance, additionalPeriod.Begin, additionalPeriod.End, out error, out warning, out lastErrorCode, out conflictedBaseEventIds))
                        {
                            if (!string.IsNullOrEmpty(additionalWarning))
                                warning = additionalWarning;
                            isAdditionalInstanceValid = true;
                            isStillChecking = false;
                            return true;
                        }

                        if (!string.IsNullOrEmpty(additionalWarning))
                            warning = additionalWarning;
                        isAdditionalInstanceValid = false;
                    }
                    else
                    {
                        if (eventsModel.CanAddEvent(idEmployee, idAdditionalEventDef, additionalPeriod.Begin, additionalPeriod.End, out error, out additionalWarning, out lastErrorCode, out conflictedBaseEventIds))
                        {
                            if (!string.IsNullOrEmpty(additionalWarning))
                                warning = additionalWarning;
                            isAdditionalInstanceValid = true;
                            isStillChecking = false;
                            return true;
                        }

                        if (!string.IsNullOrEmpty(additionalWarning))
                            warning = additionalWarning;
                        isAdditionalInstanceValid = false;
                    }
                    conflictedAbsences = ToConflictedData(conflictedBaseEventIds);
                }
                else
                {
                    // With no additional part, the combined type is valid on the base check alone;
                    // the additional flag is set so that a later cached call returns true.
                    isAdditionalInstanceValid = true;
                    isStillChecking = false;
                    return true;
                }

                conflictedAbsences = ToConflictedData(conflictedBaseEventIds);
            }
            else if (idBaseEventDef > 0)
            {
                // Single-part types cache on the whole application period, since there is no
                // split.
                if (!forceCanSaveViaEventMgr && baseInstanceTupleLastCheck != null && conflictedBaseEventIds != null && baseInstanceTupleLastCheck.Item1 == idBaseEventDef && baseInstanceTupleLastCheck.Item2 == applicationPeriodFrom.Value && baseInstanceTupleLastCheck.Item3 == applicationPeriodTo.Value)
                {
                    isStillChecking = false;
                    conflictedAbsences = ToConflictedData(conflictedBaseEventIds);
                    return isBaseInstanceValid;
                }

                baseInstanceTupleLastCheck = new Tuple<int, DateTime, DateTime>(idBaseEventDef, applicationPeriodFrom.Value, applicationPeriodTo.Value);
                conflictedBaseEventIds = new List<int>();

                wasChecked = true;

                var lastErrorCode = EventErrorCode.ERROR_IEV_UNKNOWNDEF;
                if (baseInstance != null)
                {
                    if (eventsModel.CanUpdateEvent(baseInstance, applicationPeriodFrom.Value, applicationPeriodTo.Value, out error, out warning, out lastErrorCode, out conflictedBaseEventIds))
                    {
                        isBaseInstanceValid = true;
                        isStillChecking = false;
                        return true;
                    }

                    isBaseInstanceValid = false;
                }
                else
                {
                    if (eventsModel.CanAddEvent(idEmployee, idBaseEventDef, applicationPeriodFrom.Value, applicationPeriodTo.Value, out error, out warning, out lastErrorCode, out conflictedBaseEventIds))
                    {
                        isBaseInstanceValid = true;
                        isStillChecking = false;
                        return true;
                    }

                    isBaseInstanceValid = false;
                }
                conflictedAbsences = ToConflictedData(conflictedBaseEventIds);
            }
            // Reached after a failed check of the final part, or when no definition id is mapped
            // for the type.
            isStillChecking = false;
            return false;
        }

        /// <summary>
        /// Ids are returned only when the base event has a positive instance id, and the additional
        /// id is appended only alongside it, giving zero, one or two ids.
        /// </summary>
        public int[] GetEventIds()
        {
            if (baseInstance?.IdInst > 0)
            {
                return additionalInstance?.IdInst > 0 ? new[] { (int)baseInstance.IdInst, (int)additionalInstance.IdInst } : new[] { (int)baseInstance.IdInst };
            }
            return Array.Empty<int>();
        }

        public bool HasEvent()
        {
            return baseInstance != null || additionalInstance != null;
        }

        /// <summary>
        /// Loads an existing event for editing. It reads the stored leave type, maps it to
        /// definition ids, assigns the event and every resolvable linked event to the base or
        /// additional field, and returns the overall date span. The type comes from the stored
        /// record when present; otherwise it is inferred from the base event's definition and the
        /// application data. Returns null with null dates for a null instance or an instance id
        /// below 1.
        /// </summary>
        public MaternityParentalEnum? GetTypeAndDateFromIntance(IEventInstance inst, out DateTime? beginDate, out DateTime? endDate, ApplicationModel applicationModel)
        {
            endDate = beginDate = null;
            if (inst == null || inst.IdInst < 1)
                return null;
            // Edit mode is switched on before anything is read, so it is set even when no type can
            // be found.
            isEditMode = true;
            //get def zdarzen
            var instate = absenceStatesRepo.ReadTypeEvent((int)inst.IdInst);
            var idBaseEventDef = 0;
            var idAdditionalEventDef = 0;
            // Without a stored type both ids stay 0, and SetInstanceToProperty then puts each
            // instance into the base field.
            if (instate != null)
            {
                if (instate.TypeEvent != null)
                    GetIdDefZdarzen(instate.TypeEvent.Value, out idBaseEventDef, out idAdditionalEventDef);
            }
            SetInstanceToProperty(idBaseEventDef, idAdditionalEventDef, inst);
            // Linked instances are resolved one by one; ids below 1 and ids the events model
            // cannot find are skipped.
            var linkedInstances = absenceStatesRepo.ReadLinkedInstances((int)inst.IdInst);
            if (linkedInstances != null && linkedInstances.Count() > 0)
            {
                foreach (var idLinkedInst in linkedInstances)
                {
                    if (idLinkedInst > 0)
                    {
                        IEventInstance instance;
                        if (eventsModel.GetEventById(idLinkedInst, out instance))
                            SetInstanceToProperty(idBaseEventDef, idAdditionalEventDef, instance);
                    }
                }
            }
            // Dates are taken after all instances are assigned, so they span both parts.
            GetDateFromEvent(out beginDate, out endDate);
            if (instate?.TypeEvent != null)
            {
                // A stored type record without a type value falls back to the application data.
                return (MaternityParentalEnum)instate.TypeEvent.Value;
            }
            else
            {
                // applicationModel may be null, in which case no application data is passed on.
                var _applicationData = applicationModel?.ReadApplicationData(beginDate, endDate);
                return GetTypeFromApplicationData(_applicationData);
            }
        }

        /// <summary>
        /// Places an instance by its definition id and seeds the matching triple from the
        /// instance's own dates, with its valid flag set. An unchanged loaded event therefore
        /// matches what CanSaveEvents would cache and what IsEditAndChange compares. With known
        /// ids, an instance matching neither is ignored; with both ids at 0 it always becomes the
        /// base. The triple is left unchanged when either date is missing.
        /// </summary>
        private void SetInstanceToProperty(int idBaseEventDef, int idAdditionalEventDef, IEventInstance eventInstance)
        {
            if (idBaseEventDef > 0 || idAdditionalEventDef > 0)
            {
                if (idBaseEventDef == eventInstance.IdDef)
                {
                    baseInstance = eventInstance;
                    if (eventInstance.DataOd != null && eventInstance.DataDo != null)
                    {
                        baseInstanceTupleLastCheck = new Tuple<int, DateTime, DateTime>((int)eventInstance.IdDef, eventInstance.DataOd.Value, eventInstance.DataDo.Value);
                        isBaseInstanceValid = true;
                    }
                }
                else if (idAdditionalEventDef == eventInstance.IdDef)
                {
                    additionalInstance = eventInstance;
                    if (eventInstance.DataOd != null && eventInstance.DataDo != null)
                    {
                        additionalInstanceTupleLastCheck = new Tuple<int, DateTime, DateTime>((int)eventInstance.IdDef, eventInstance.DataOd.Value, eventInstance.DataDo.Value);
                        isAdditionalInstanceValid = true;
                    }
                }
            }
            else
            {
                baseInstance = eventInstance;
                if (eventInstance.DataOd != null && eventInstance.DataDo != null)
                {
                    baseInstanceTupleLastCheck = new Tuple<int, DateTime, DateTime>((int)eventInstance.IdDef, eventInstance.DataOd.Value, eventInstance.DataDo.Value);
                    isBaseInstanceValid = true;
                }
            }
        }

        /// <summary>
        /// Overall span of the loaded events: the earlier begin and the later end of the two parts,
        /// or the base dates alone, and nothing without a base event. A comparison with a null date
        /// is false, so a null base date lets the additional one win. For example, base begin S
        /// with additional begin S+140 gives S, and base end S+139 with additional end S+200 gives
        /// S+200.
        /// </summary>
        private void GetDateFromEvent(out DateTime? beginDate, out DateTime? endDate)
        {
            endDate = beginDate = null;
            if (baseInstance == null)
                return;

            if (additionalInstance != null)
            {
                beginDate = baseInstance.DataOd < additionalInstance.DataOd ? baseInstance.DataOd : additionalInstance.DataOd;
                endDate = baseInstance.DataDo > additionalInstance.DataDo ? baseInstance.DataDo : additionalInstance.DataDo;
            }
            else
            {
                beginDate = baseInstance.DataOd;
                endDate = baseInstance.DataDo;
            }
        }

        /// <summary>
        /// Maps a leave type to event definition ids through the name-keyed AbsenceMappings
        /// dictionary; a name missing from it leaves the id at 0. UrlopPrzedPorodem shares the
        /// UrlopMacierzynski definition, so the two are told apart only by the stored type or by
        /// application data. The combined type sets both ids only when both names are mapped, and
        /// otherwise sets neither. Unknown values return both ids as 0.
        /// </summary>
        private static void GetIdDefZdarzen(int selectedAbsenceType, out int idBaseEventDef, out int idAdditionalEventDef)
        {
            idBaseEventDef = 0;
            idAdditionalEventDef = 0;
            switch (selectedAbsenceType)
            {
                case (int)MaternityParentalEnum.UrlopMacierzynski:
                    if (AbsenceMappings.ParentaLeaveToEventId.ContainsKey("Urlop macierzyński"))
                        idBaseEventDef = AbsenceMappings.ParentaLeaveToEventId["Urlop macierzyński"];

                    break;
                case (int)MaternityParentalEnum.UrlopRodzicielski:
                    if (AbsenceMappings.ParentaLeaveToEventId.ContainsKey("Urlop rodzicielski"))
                        idBaseEventDef = AbsenceMappings.ParentaLeaveToEventId["Urlop rodzicielski"];

                    break;
                case (int)MaternityParentalEnum.UrlopPrzedPorodem:
                    if (AbsenceMappings.ParentaLeaveToEventId.ContainsKey("Urlop macierzyński"))
                        idBaseEventDef = AbsenceMappings.ParentaLeaveToEventId["Urlop macierzyński"];

                    break;
                case (int)MaternityParentalEnum.UrlopMacierzynskiIRodzicielski:
                    if (AbsenceMappings.ParentaLeaveToEventId.ContainsKey("Urlop macierzyński")
                        && AbsenceMappings.ParentaLeaveToEventId.ContainsKey("Urlop rodzicielski"))
                    {
                        idBaseEventDef = AbsenceMappings.ParentaLeaveToEventId["Urlop macierzyński"];
                        idAdditionalEventDef = AbsenceMappings.ParentaLeaveToEventId["Urlop rodzicielski"];
                    }

                    break;
                case (int)MaternityParentalEnum.UrlopNaWarunkachUrlopuMacierzynskiego:
                    if (AbsenceMappings.ParentaLeaveToEventId.ContainsKey("Urlop na warunkach urlopu macierzyńskiego"))
                        idBaseEventDef = AbsenceMappings.ParentaLeaveToEventId["Urlop na warunkach urlopu macierzyńskiego"];

                    break;
                default:

                    break;
            }
        }

        /// <summary>
        /// Infers the leave type for an event whose type was never stored. The base definition id
        /// is mapped back to its mapping name, and the enum member whose description equals that
        /// name is taken. For UrlopMacierzynski, the application type entry whose ValueId matches
        /// the application data value refines the answer through its Attribute. Returns null
        /// without a base event or when no member matches.
        /// </summary>
        private MaternityParentalEnum? GetTypeFromApplicationData(ApplicationData applicationData)
        {
            if (baseInstance?.IdDef > 0)
            {
                // When several names map to the same id, the first entry found is used.
                var eventName = AbsenceMappings.ParentaLeaveToEventId.FirstOrDefault(x => x.Value == baseInstance.IdDef).Key;
                MaternityParentalEnum? baseType = null;
                foreach (var item in (MaternityParentalEnum[])Enum.GetValues(typeof(MaternityParentalEnum)))
                {
                    if (eventName == item.GetDescription())
                    {
                        baseType = item;
                        break;
                    }
                }

                if (baseType != null)
                {
                    switch (baseType.Value)
                    {
                        case MaternityParentalEnum.UrlopRodzicielski:
                            return MaternityParentalEnum.UrlopRodzicielski;
                        case MaternityParentalEnum.UrlopNaWarunkachUrlopuMacierzynskiego:
                            return MaternityParentalEnum.UrlopNaWarunkachUrlopuMacierzynskiego;
                        case MaternityParentalEnum.UrlopMacierzynski:
                            // Missing application data or no matching application type keeps the
                            // plain UrlopMacierzynski.
                            if (applicationData == null)
                            {
                                return MaternityParentalEnum.UrlopMacierzynski;
                            }
                            var additionalData = TypesOfApplication.FirstOrDefault(x => x.ValueId == applicationData.Value);
                            if (additionalData == null)
                            {
                                return MaternityParentalEnum.UrlopMacierzynski;
                            }

                            // Only an Attribute of "1" changes the result, to UrlopPrzedPorodem;
                            // every other value gives UrlopMacierzynski.
                            switch (additionalData.Attribute)
                            {
                                case "1":
                                    return MaternityParentalEnum.UrlopPrzedPorodem;
                                case "7":
                                    return MaternityParentalEnum.UrlopMacierzynski;
                                default:
                                    return MaternityParentalEnum.UrlopMacierzynski;
                            }

                    }
                }
            }


            return null;
        }

        /// <summary>
        /// Tells whether an edited application needs saving or confirming. Each loaded instance is
        /// compared with the triple whose definition id matches its own; an instance matching
        /// neither triple does not affect the result. Returns false only when every compared
        /// instance still has its checked dates and either no confirmation is asked or the base
        /// event is already closed. Example: in edit mode with unchanged dates, toConfirmed true
        /// and an open base event, the inner expression is false, so true is returned.
        /// </summary>
        public bool IsEditAndChange(bool toConfirmed)
        {
            if (!isEditMode)
            {
                return true;
            }
            var result = true;
            if (baseInstance != null)
            {
                if (baseInstance.IdDef == baseInstanceTupleLastCheck?.Item1)
                    result = result && baseInstance.DataOd == baseInstanceTupleLastCheck?.Item2 && baseInstance.DataDo == baseInstanceTupleLastCheck?.Item3;
                else if (baseInstance.IdDef == additionalInstanceTupleLastCheck?.Item1)
                    result = result && baseInstance.DataOd == additionalInstanceTupleLastCheck?.Item2 && baseInstance.DataDo == additionalInstanceTupleLastCheck?.Item3;
            }
            if (additionalInstance != null)
            {
                if (additionalInstance.IdDef == baseInstanceTupleLastCheck?.Item1)
                    result = result && additionalInstance.DataOd == baseInstanceTupleLastCheck?.Item2 && additionalInstance.DataDo == baseInstanceTupleLastCheck?.Item3;
                else if (additionalInstance.IdDef == additionalInstanceTupleLastCheck?.Item1)
                    result = result && additionalInstance.DataOd == additionalInstanceTupleLastCheck?.Item2 && additionalInstance.DataDo == additionalInstanceTupleLastCheck?.Item3;
            }
            return !(result && (!toConfirmed || baseInstance.IsClosed == toConfirmed));
        }

        /// <summary>
        /// Writes the application to payroll events and returns whether the expected events now
        /// exist. For the combined type the dates come from the triples stored by CanSaveEvents, so
        /// that check must have run for the current period first; single-part types use the
        /// application period directly. An existing event is updated only when its dates differ,
        /// and a missing one is created. A null leave type maps to no definition ids and returns
        /// false.
        /// </summary>
        public bool SaveEvents(DateTime? applicationPeriodFrom, DateTime? applicationPeriodTo, MaternityParentalEnum? selectedAbsenceType, SelectChildViewmodel selectChildVM, out string message)
        {
            message = null;
            if (idEmployee < 1 || applicationPeriodFrom == null || applicationPeriodTo == null)
                return false;

            var idBaseEventDef = 0;
            var idAdditionalEventDef = 0;
            if (selectedAbsenceType != null)
                GetIdDefZdarzen((int)selectedAbsenceType, out idBaseEventDef, out idAdditionalEventDef);

            if (idAdditionalEventDef > 0 && idBaseEventDef > 0)
            {
                // With at least one event loaded, only the existing ones are adjusted. A base
                // event is not created on this path, so a missing base makes the result false.
                if (baseInstance != null || additionalInstance != null)
                {
                    if (baseInstance != null)
                    {
                        if (baseInstance.DataOd != baseInstanceTupleLastCheck.Item2 || baseInstance.DataDo != baseInstanceTupleLastCheck.Item3)
                        {
                            // Dates are written onto the instance as well as passed to the update,
                            // so the in-memory event matches what was saved.
                            baseInstance.DataOd = baseInstanceTupleLastCheck.Item2;
                            baseInstance.DataDo = baseInstanceTupleLastCheck.Item3;
                            eventsModel.UpdateEventWithScope(baseInstance, baseInstanceTupleLastCheck.Item2, baseInstanceTupleLastCheck.Item3);
                        }
                    }

                    // The additional event follows the additional triple: it is updated when both
                    // exist, removed and unlinked when the checked period no longer needs a second
                    // part, and created when only the triple exists. A failed removal returns
                    // false before types, child data or links are saved.
                    if (additionalInstance != null)
                    {
                        if (additionalInstanceTupleLastCheck != null)
                        {

                            if (additionalInstance.DataOd != additionalInstanceTupleLastCheck.Item2 || additionalInstance.DataDo != additionalInstanceTupleLastCheck.Item3)
                            {
                                additionalInstance.DataOd = additionalInstanceTupleLastCheck.Item2;
                                additionalInstance.DataDo = additionalInstanceTupleLastCheck.Item3;
                                eventsModel.UpdateEventWithScope(additionalInstance, additionalInstanceTupleLastCheck.Item2, additionalInstanceTupleLastCheck.Item3);
                            }
                        }
                        else
                        {
                            if (!eventsModel.RemoveEventWithScope(additionalInstance))
                            {
                                message = AbsenceRegistrationResources.AbsenceRemoveError;
                                return false;
                            }

                            absenceStatesRepo.RemoveLinkedInstances((int)additionalInstance.IdInst);
                            additionalInstance = null;
                        }
                    }
                    else
                    {
                        if (additionalInstanceTupleLastCheck != null)
                            additionalInstance = eventsModel.SaveEventWithScope(idEmployee, idAdditionalEventDef, additionalInstanceTupleLastCheck.Item2, additionalInstanceTupleLastCheck.Item3);
                    }
                }
                else
                {
                    // Nothing is loaded, so both parts are created from the checked triples.
                    baseInstance = eventsModel.SaveEventWithScope(idEmployee, idBaseEventDef, baseInstanceTupleLastCheck.Item2, baseInstanceTupleLastCheck.Item3);
                    if (additionalInstanceTupleLastCheck != null)
                        additionalInstance = eventsModel.SaveEventWithScope(idEmployee, idAdditionalEventDef, additionalInstanceTupleLastCheck.Item2, additionalInstanceTupleLastCheck.Item3);
                }

                //update type
                SaveEventType(baseInstance, selectedAbsenceType);
                SaveEventType(additionalInstance, selectedAbsenceType);
                // Child data is written for each present event; null instances are skipped inside
                // these helpers.
                SaveHrData(baseInstance, selectChildVM);
                SaveHrData(additionalInstance, selectChildVM);

                // Linkage is saved only when both events exist.
                var linkedInstances = new List<int>();
                if (baseInstance != null)
                {
                    linkedInstances.Add((int)baseInstance.IdInst);
                }
                if (additionalInstance != null)
                {
                    linkedInstances.Add((int)additionalInstance.IdInst);
                }
                if (linkedInstances != null && linkedInstances.Count() >= 2)
                {
                    absenceStatesRepo.SaveInstancesLinkages(linkedInstances.ToArray());
                }

                // True when a base exists and the additional event exists exactly when an
                // additional period was checked; for example, a checked 200-day period with only
                // the base saved returns false.
                return baseInstance != null && ((additionalInstance != null && additionalInstanceTupleLastCheck != null) || (additionalInstance == null && additionalInstanceTupleLastCheck == null));
            }
            if (idBaseEventDef > 0)
            {
                if (baseInstance != null)
                {
                    // Here the application period replaces the base dates when either of them
                    // differs.
                    if (baseInstance.DataOd != applicationPeriodFrom.Value || baseInstance.DataDo != applicationPeriodTo.Value)
                    {
                        baseInstance.DataOd = applicationPeriodFrom.Value;
                        baseInstance.DataDo = applicationPeriodTo.Value;
                        eventsModel.UpdateEventWithScope(baseInstance, applicationPeriodFrom.Value, applicationPeriodTo.Value);
                    }
                }
                else
                {
                    baseInstance = eventsModel.SaveEventWithScope(idEmployee, idBaseEventDef, applicationPeriodFrom.Value, applicationPeriodTo.Value);
                }
                //update type
                SaveEventType(baseInstance, selectedAbsenceType);
                SaveHrData(baseInstance, selectChildVM);
                return baseInstance != null;
            }
            return false;
        }

        /// <summary>
        /// Stores the selected child's name, surname and birth date against an event instance under
        /// fixed numeric identifiers. It is called for both the base and the additional event, and
        /// is skipped when either argument is null.
        /// </summary>
        private void SaveHrData(IEventInstance additionalInstance, SelectChildViewmodel selectChildVM)
        {
            if (additionalInstance == null || selectChildVM == null)
                return;

            absenceStatesRepo.SaveRelatedHrData((int)additionalInstance.IdInst, 15571, 8427, selectChildVM.Name);
            absenceStatesRepo.SaveRelatedHrData((int)additionalInstance.IdInst, 15571, 8431, selectChildVM.Surname);
            // Set date of birth
            absenceStatesRepo.SaveRelatedHrData((int)additionalInstance.IdInst, 15571, 16126, selectChildVM.BirthdayDate);
        }

        /// <summary>
        /// Stores the chosen leave type's numeric value against the instance; skipped for a null
        /// instance or type.
        /// </summary>
        private void SaveEventType(IEventInstance additionalInstance, MaternityParentalEnum? selectedAbsenceType)
        {
            if (additionalInstance == null || selectedAbsenceType == null)
                return;
            absenceStatesRepo.SaveEventType((int)additionalInstance.IdInst, (int)selectedAbsenceType.Value);
        }

        /// <summary>
        /// Removes the base event and then the additional one, dropping each one's linkage after it
        /// is removed. A failed removal returns the error message at once, so a base failure leaves
        /// the additional event untouched. Having no loaded events counts as success.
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
                absenceStatesRepo.RemoveLinkedInstances((int)baseInstance.IdInst);
            }
            if (additionalInstance != null)
            {
                if (!eventsModel.RemoveEventWithScope(additionalInstance))
                {
                    message = AbsenceRegistrationResources.AbsenceRemoveError;
                    return false;
                }
                absenceStatesRepo.RemoveLinkedInstances((int)additionalInstance.IdInst);
            }
            return true;
        }

        public bool ConfirmEvents(out string message)
        {
            var result = true;
            message = null;
            if (idEmployee < 1)
            {
                return false;
            }

            // The non-short-circuit & runs both confirmations even when the first fails, and any
            // failure yields the execute error message.
            result = result & ConfirmEvent(ref baseInstance) & ConfirmEvent(ref additionalInstance);

            if (!result)
            {
                message = AbsenceRegistrationResources.AbsenceExecuteError;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Confirm event
        /// </summary>
        private bool ConfirmEvent(ref IEventInstance instance)
        {
            // A missing instance counts as confirmed.
            if (instance != null)
            {
                eventsModel.SetUnactiveAction(instance, new List<string> { "Zestawienie rozliczenia zasiłków" });
                // The event is re-read after execution, and the ref parameter replaces the
                // caller's field with that copy, so HasEventsConfirmed sees the executed state; on
                // failure the old reference stays.
                if (!eventsModel.ExecuteEvent(instance) || !eventsModel.GetEventById(instance.IdInst, out var resultInstance))
                {
                    return false;
                }
                instance = resultInstance;
            }
            return true;
        }

        #endregion
    }
}
