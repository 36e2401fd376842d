/*
 * Keeps the state of one registered sickness absence, which may be split into up to three linked
 * event instances: a hospital-stay part, the sick-leave part and a family-member-care part. Each
 * part has its loaded instance, its planned date range and its event definition id. A caller sets
 * the employee with ChangeEmp and loads the parts with SetInstances, which reads the linked ids
 * from absenceStatesRepo and sorts the instances by definition id. The caller then edits dates
 * through SetHospitalStayAndSickLeaveDates and ChangeSickLeave, validates with
 * CheckIfSickLeaveCanBeChanged, persists with SaveEvents, UpdateEvents or RemoveEvents, and
 * records the linkage with SaveInstances. HR attribute values are kept as related data in
 * absenceStatesRepo while an instance is open, and written into hrMgr components once it is
 * closed.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using static PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.AbsenceRegistrationEnums;
using static PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces.UpdateEvent;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models
{
    /// <summary>
    /// Most public operations return false or do nothing while empId is below 1. Call ChangeEmp
    /// before any read or write that needs an employee.
    /// </summary>
    public class SickLeavesModel : ISickLeavesModel
    {
        /// <summary>
        /// storageFactory is called with an employee id and returns that employee's IHrDataStorage;
        /// only the waiting-period methods use it.
        /// </summary>
        public SickLeavesModel(
            IEventsModel eventsModel,
            Func<int, IHrDataStorage> storageFactory,
            IKipDictionaryStorage storage,
            IHRMgr hrMgr,
            IAbsenceStatesRepo absenceStatesRepo,
            IEmployeeMgr empMgr,
            IPeriodMgr periodMgr,
            IReportMgr reportMgr,
            IEzlaRepository ezlaRepository)
        {
            this.eventsModel = eventsModel;
            this.storageFactory = storageFactory;
            this.dictionaryStorage = storage;
            this.hrMgr = hrMgr;
            this.absenceStatesRepo = absenceStatesRepo;
            this.empMgr = empMgr;
            this.periodMgr = periodMgr;
            this.reportMgr = reportMgr;
            this.ezlaRepository = ezlaRepository;
        }

        /// <summary>
        /// With no explicit id set, falls back to the first loaded instance in the fixed order
        /// hospital stay, sick leave, member care. Assigning null restores that fallback rather
        /// than making the property null.
        /// </summary>
        public int? InstanceId
        {
            get => instId ?? (int?)(instances?.FirstOrDefault()?.IdInst);
            set => instId = value;
        }

        /// <summary>
        /// Matched against the Value of TytulZasilku dictionary elements to find the element that
        /// SaveBenefitHrData and UpdateBenefitHrData write when the rehabilitation flag is set.
        /// </summary>
        public string RehabilitationBenefitString => "świadczenie rehabilitacyjne";

        public bool HasDatesChanged
        {
            get
            {
                // A part with no loaded instance compares its planned dates against null. It
                // counts as changed only when a planned date exists, so a part that was never
                // planned and never loaded does not count.
                if (this.hospitalStayDateFrom != this.hospitalStayInstance?.DataOd ||
                    this.hospitalStayDateTo != this.hospitalStayInstance?.DataDo ||
                    this.sickLeaveDateFrom != this.sickLeaveInstance?.DataOd ||
                    this.sickLeaveDateTo != this.sickLeaveInstance?.DataDo ||
                    this.memberCareDateFrom != this.memberCareInstance?.DataOd ||
                    this.memberCareDateTo != this.memberCareInstance?.DataDo)
                {
                    return true;
                }

                return false;
            }
        }

        public bool HasEventChanged
        {
            // Only the sick-leave part is checked, and only once it has been loaded; before
            // SetInstances finds one, this is always false.
            get => this.sickLeaveInstance != null && this.sickLeaveEventId != this.sickLeaveInstance.IdDef;
        }

        public bool HasEvents => this.hospitalStayInstance != null ||
            this.sickLeaveInstance != null ||
            this.memberCareInstance != null;

        public bool HasEventsConfirmed
        {
            // True only when at least one part is loaded and every loaded part is closed; parts
            // that do not exist are skipped.
            get => HasEvents &&
                (this.hospitalStayInstance == null || this.hospitalStayInstance.IsClosed) &&
                (this.sickLeaveInstance == null || this.sickLeaveInstance.IsClosed) &&
                (this.memberCareInstance == null || this.memberCareInstance.IsClosed);
        }

        public bool IsAllInstancesInActivePeriod
        {
            // Vacuously true with no events. Otherwise every loaded instance must have its
            // settlement in the active period for the current employee.
            get => !HasEvents || instances.All(i => this.eventsModel.IsInstanceSettelmentInActivePeriod(i, this.empId, false));
        }

        private bool hasHospitalStay
        {
            // A part counts as planned only with both dates and a positive definition id.
            // SaveEvents uses these flags to decide which parts to create.
            get => hospitalStayDateFrom.HasValue &&
                hospitalStayDateTo.HasValue &&
                hospitalStayEventId > 0;
        }

        private bool hasSickLeave
        {
            get => sickLeaveDateFrom.HasValue &&
                sickLeaveDateTo.HasValue &&
                sickLeaveEventId > 0;
        }

        private bool hasMemberCare
        {
            get => memberCareDateFrom.HasValue &&
                memberCareDateTo.HasValue &&
                memberCareEventId > 0;
        }

        private List<IEventInstance> instances
        {
            // Builds a new list on every access, in the fixed order hospital stay, sick leave,
            // member care, with missing parts dropped. The result may be empty but is never null.
            get => new List<IEventInstance>()
            {
                this.hospitalStayInstance,
                this.sickLeaveInstance,
                this.memberCareInstance
            }.Where(i => i != null).ToList();
        }

        #region interface methods        

        public bool HasDataChanged(SickLeaveData type, object value)
        {
            // A missing key and a stored null both compare as an empty string below.
            string val = dictionaryData.TryGetValue(type, out string s) ? s : null;

            // A DateTime passed as a boxed nullable reports DateTime from GetType. A null value
            // falls to the last branch and compares as an empty string, so a null value matches a
            // missing entry.
            if (value?.GetType() == typeof(DateTime))
            {
                return ((value as DateTime?)?.ToString("yyyy-MM-dd") ?? string.Empty) != (val ?? string.Empty);
            }
            else if (value?.GetType() == typeof(DictionaryElement))
            {
                // Dictionary elements are compared by their text Value, the same form SetData
                // stores.
                return ((value as DictionaryElement)?.Value ?? string.Empty) != (val ?? string.Empty);
            }
            else
            {
                return (value?.ToString() ?? string.Empty) != (val ?? string.Empty);
            }
        }

        public bool HasInstance(long instId) =>
            this.hospitalStayInstance?.IdInst == instId ||
            this.sickLeaveInstance?.IdInst == instId ||
            this.memberCareInstance?.IdInst == instId;

        /// <summary>
        /// True only for an open instance with bit 8 of Flagi4 set, no value in the related data
        /// for the given component and attribute, and an eZLA record found for the instance id. In
        /// every other case the result is false.
        /// </summary>
        public bool IsFromEzla(IEventInstance instance, int compId, int attrId)
        {
            // Jeżeli zwolnienie otwarte
            if (instance != null && !instance.IsClosed && (instance.Flagi4 & 8) != 0) 
            {
                // sprawdz czy jest wartosć w dodaktowych atrybutach LA
                var additionalAttrValue = this.absenceStatesRepo.ReadRelatedHrDataOrNull((int)instance.IdInst, compId, attrId)?.Value;

                // jeżeli nie ma wartości w DA to spróbaj zobaczyć czy występuje wartość w danych z ZUS
                if (additionalAttrValue == null)
                {
                    return (ezlaRepository.GetEzlaDataByEventId(instance.IdInst) != null);
                }
            }

            return false;
        }

        /// <summary>
        /// empId and sickLeaveEventId are kept, so a cleared model still refers to the same
        /// employee and selected sick-leave definition.
        /// </summary>
        public void Clear()
        {
            this.instId = null;
            this.hospitalStayInstance = null;
            this.sickLeaveInstance = null;
            this.memberCareInstance = null;
            this.dictionaryData.Clear();
            this.hospitalStayDateFrom = null;
            this.hospitalStayDateTo = null;
            this.sickLeaveDateFrom = null;
            this.sickLeaveDateTo = null;
            this.memberCareDateFrom = null;
            this.memberCareDateTo = null;
        }

        public void ChangeSickLeave(string sickLeaveName)
        {
            // The mapping indexer throws KeyNotFoundException for a name that is not in
            // AbsenceMappings.EventsIds.
            this.sickLeaveEventId = AbsenceMappings.EventsIds[sickLeaveName];
        }

        public void ChangeEmp(int empId)
        {
            this.empId = empId;
        }

        /// <summary>
        /// Recomputes all three planned ranges from one overall range. The first hospitalDays days
        /// become the hospital stay and the rest become sick leave, which may then be moved into
        /// member care depending on the selected sick-leave definition. Example: days 1 to 10 with
        /// hospitalDays 3 give hospital days 1–3 and sick leave days 4–10.
        /// </summary>
        public void SetHospitalStayAndSickLeaveDates(
            DateTime? dateFrom,
            DateTime? dateTo,
            int hospitalDays,
            DateTime? childBirthdate,
            int years)
        {
            // Every planned range is reset first, so an invalid input leaves all parts unplanned
            // rather than keeping stale dates.
            this.hospitalStayDateFrom = null;
            this.hospitalStayDateTo = null;
            this.sickLeaveDateFrom = null;
            this.sickLeaveDateTo = null;
            this.memberCareDateFrom = null;
            this.memberCareDateTo = null;

            if (dateFrom.HasValue &&
                dateTo.HasValue &&
                dateFrom > dateTo)
            {
                // A reversed range returns with all six planned dates null.
                return;
            }

            if (hospitalDays > 0)
            {
                this.hospitalStayDateFrom = dateFrom;
                // The end is inclusive: hospitalDays 3 from day 1 ends on day 3, hence the minus
                // one.
                this.hospitalStayDateTo = dateFrom?.AddDays(hospitalDays - 1);

                // A sick-leave part is created only when the overall range is longer than the
                // hospital days, or when either end is open. Example: days 1 to 3 give a span of
                // (3−1)+1 = 3, which is not greater than 3, so no sick leave is planned.
                if (!dateTo.HasValue ||
                    !dateFrom.HasValue ||
                    hospitalDays < (dateTo - dateFrom).Value.Days + 1)
                {
                    // Starts the day after the hospital stay ends, which keeps the continuity that
                    // SetInstances later checks.
                    this.sickLeaveDateFrom = dateFrom?.AddDays(hospitalDays);
                    this.sickLeaveDateTo = dateTo;
                }
            }
            else
            {
                this.sickLeaveDateFrom = dateFrom;
                this.sickLeaveDateTo = dateTo;
            }

            // With the member-care definition selected, the whole non-hospital part moves into
            // member care and the sick-leave part is left empty.
            if (this.sickLeaveEventId == AbsenceMappings.EventsIds["Opieka nad chorym członkiem rodziny"])
            {
                this.memberCareDateFrom = this.sickLeaveDateFrom;
                this.memberCareDateTo = this.sickLeaveDateTo;
                this.sickLeaveDateFrom = null;
                this.sickLeaveDateTo = null;
            }
            else if (childBirthdate != null &&
                this.sickLeaveEventId == AbsenceMappings.EventsIds["Opieka nad dzieckiem"])
            {
                // Dates from the birthdate plus the given number of years onward are treated as
                // member care instead of child care.
                var memberDate = childBirthdate.Value.AddYears(years);

                // An open sick-leave end compares as DateTime.MaxValue, so any boundary splits
                // such a range. A boundary after the sick-leave end leaves the range unchanged.
                if (memberDate <= (this.sickLeaveDateTo ?? DateTime.MaxValue))
                {
                    // Example: sick leave days 4–10 with the boundary on day 6 give sick leave
                    // days 4–5 and member care days 6–10. A boundary on or before day 4 moves the
                    // whole range to member care.
                    bool isWholeMemberCare = memberDate <= (this.sickLeaveDateFrom ?? DateTime.MinValue);
                    this.memberCareDateFrom = isWholeMemberCare ? this.sickLeaveDateFrom : memberDate;
                    this.memberCareDateTo = this.sickLeaveDateTo;
                    this.sickLeaveDateFrom = isWholeMemberCare ? null : this.sickLeaveDateFrom;
                    this.sickLeaveDateTo = isWholeMemberCare ? (DateTime?)null : memberDate.AddDays(-1);
                }
            }
        }

        /// <summary>
        /// Stores the value in the same string form that HasDataChanged compares against. Dates use
        /// yyyy-MM-dd, dictionary elements use their text Value rather than ValueId, and anything
        /// else uses ToString.
        /// </summary>
        public void SetData(SickLeaveData type, object value)
        {
            if (value?.GetType() == typeof(DateTime))
            {
                this.dictionaryData[type] = (value as DateTime?)?.ToString("yyyy-MM-dd");
            }
            else if (value?.GetType() == typeof(DictionaryElement))
            {
                this.dictionaryData[type] = (value as DictionaryElement)?.Value;
            }
            else
            {
                this.dictionaryData[type] = value?.ToString();
            }
        }

        public void SetInstances(out string eventName)
        {
            // When the selected id no longer resolves in eventsModel, another loaded instance's id
            // is chosen instead, or null if there is none.
            if (this.InstanceId != null)
            {
                if (!this.eventsModel.GetEventById(this.InstanceId.Value, out IEventInstance instance))
                {
                    this.InstanceId = (int?)(this.instances?.FirstOrDefault(i => i.IdInst != this.InstanceId)?.IdInst);
                }
            }

            // This default is returned only when nothing can be loaded; later it is replaced by a
            // lookup that can yield null.
            eventName = "Choroba";

            if (this.InstanceId == null)
            {
                return;
            }

            // The selected instance comes first, followed by every instance recorded as linked to
            // it by SaveInstances.
            List<int> linkedInstancesIdList = new List<int>() { this.InstanceId.Value };
            linkedInstancesIdList.AddRange(this.absenceStatesRepo.ReadLinkedInstances((int)this.InstanceId));

            List<IEventInstance> instances = new List<IEventInstance>();
            // Ids that no longer resolve in eventsModel are dropped silently.
            instances.AddRange(
                linkedInstancesIdList.Select(i => { return this.eventsModel.GetEventById(i, out IEventInstance instance) ? instance : null; })
                .Where(i => i != null));

            // jeżeli na DB nie ma danej instancji to wyczyść jej identyfikator
            if (!instances.Exists(i => i.IdInst == this.InstanceId))
            {
                // With the id cleared, the InstanceId getter falls back to the first loaded part.
                this.InstanceId = null;
            }

            // All parts are reset so that parts from a previously loaded absence do not survive.
            this.hospitalStayInstance = null;
            this.memberCareInstance = null;
            this.sickLeaveInstance = null;

            // Classification is by definition id only: anything other than the hospital-stay or
            // member-care definition is taken as sick leave. When several instances match the same
            // part, the last one wins.
            instances?.ForEach(i =>
            {
                if (i.IdDef == this.hospitalStayEventId)
                {
                    this.hospitalStayInstance = i;
                }
                else if (i.IdDef == this.memberCareEventId)
                {
                    this.memberCareInstance = i;
                }
                else
                {
                    this.sickLeaveInstance = i;
                }
            });

            // sprawdzić czy linked instances nie zostały uszkodzone
            if (this.sickLeaveInstance != null)
            {
                //czy między pobytem w szpitalu, zwolnieniem i opieką jest ciągłość
                if ((this.hospitalStayInstance != null &&
                    this.hospitalStayInstance.DataDo?.AddDays(1) != this.sickLeaveInstance.DataOd) ||
                    (this.memberCareInstance != null &&
                    this.sickLeaveInstance.DataDo?.AddDays(1) != this.memberCareInstance.DataOd))
                {
                    // The chain is broken when the hospital stay does not end the day before the
                    // sick leave starts, or the sick leave does not end the day before member care
                    // starts. In that case the stored linkage is removed.
                    this.absenceStatesRepo.RemoveLinkedInstances((int)this.sickLeaveInstance.IdInst);

                    // When the selected instance is the sick leave, it is kept alone. Otherwise
                    // the sick-leave part is dropped and the remaining parts are kept.
                    if (this.sickLeaveInstance.IdInst == this.InstanceId)
                    {
                        this.hospitalStayInstance = null;
                        this.memberCareInstance = null;
                    }
                    else
                    {
                        this.sickLeaveInstance = null;
                    }
                }
            }

            // Reverse lookup of the mapping name by the sick-leave definition id, or by the
            // member-care one when there is no sick leave. With neither, the default pair's Key is
            // null, so eventName can end up null.
            eventName = AbsenceMappings.EventsIds
                .Where(e => e.Value == (sickLeaveInstance?.IdDef ?? memberCareInstance?.IdDef))
                .ElementAtOrDefault(0).Key;
        }

        /// <summary>
        /// The employee is taken from the first loaded instance, not from empId, so empData is null
        /// when nothing is loaded.
        /// </summary>
        public void GetEmpData(out IEmplData empData)
        {
            empData = null;
            var empId = this.instances?.FirstOrDefault()?.IdPracownika;
            if (empId == null)
            {
                return;
            }

            empData = this.empMgr.GetEmployeeById((int)empId);
        }

        public void GetDates(out DateTime? from, out DateTime? to)
        {
            // LINQ Min and Max over nullable dates ignore nulls and return null for an empty list,
            // so both outputs are null when nothing is loaded.
            from = this.instances?.Min(i => i.DataOd);
            to = this.instances?.Max(i => i.DataDo);
        }

        public void GetInstance(out IEventInstance instance, string instanceType)
        {
            // The cast exposes IdDef. An instanceType that is not in AbsenceMappings.EventsIds
            // throws KeyNotFoundException.
            instance = this.instances?.FirstOrDefault(i => ((IEventDescription)i).IdDef == AbsenceMappings.EventsIds[instanceType]);
        }

        public int[] GetInstanceIds()
        {
            // Instances with a non-positive id are left out.
            return this.instances?.Where(x => x.IdInst > 0).Select(x => (int)x.IdInst).ToArray() ?? Array.Empty<int>();
        }

        /// <summary>
        /// The summary covers the span from the earliest start to the latest end of all loaded
        /// parts. It is null without an employee or without such a span.
        /// </summary>
        public SummaryTableViewModel GetSummaryTable()
        {
            var minDateFrom = this.instances?.Min(i => i.DataOd);
            var maxDateTo = this.instances?.Max(i => i.DataDo);

            if (this.empId < 1 ||
                minDateFrom == null ||
                maxDateTo == null)
            {
                return null;
            }

            var rng = new DateRange(minDateFrom.Value, maxDateTo.Value);
            var msgSerive = new SageMessageBoxServiceBase();
            // Each component storage created through this factory reports its errors through a
            // message box.
            Func<int, int, DateRange, IHrComponentStorage> componentFactory =
                (empId, compId, range) => new HrComponentStorage(this.hrMgr, empId, compId, range, x => msgSerive.ShowError(x));
            // ViewModelSource.Create builds the DevExpress POCO proxy of the view model;
            // summaryAttrs defines its columns.
            return ViewModelSource.Create(() => new SummaryTableViewModel(
                        summaryAttrs,
                        rng,
                        componentFactory(this.empId, 14320, rng),
                        this.reportMgr,
                        this.empId));
        }

        public bool CanRemoveEvents()
        {
            // With nothing loaded there is nothing to remove, so the answer is false rather than a
            // vacuous true.
            if (!this.instances.Any())
            {
                return false;
            }

            // Every loaded instance must pass. Per-instance messages and error codes are
            // discarded.
            var allResult = this.instances.All(i => this.eventsModel.CanRemoveEvent(i.IdInst, out string _, out EventErrorCode _));
            return allResult;
        }

        /// <summary>
        /// Validates the planned state of all three parts against their loaded instances through
        /// CanChangeEvent. The first message produced and every conflicting event are returned, and
        /// a failure can be turned into a warning.
        /// </summary>
        public bool CheckIfSickLeaveCanBeChanged(
            out string message,
            out bool isWarning,
            bool isChildOrMemberCareValid,
            bool isWaitingPeriod,
            DateTime? waitingPeriodDateFrom,
            DateTime? waitingPeriodDateTo,
            out ConflictData[] conflictedAbsences)
        {
            message = null;
            isWarning = false;
            conflictedAbsences = Array.Empty<ConflictData>();

            if (this.empId < 1)
            {
                return false;
            }

            List<int> conflictedIds = new List<int>();
            var canSetResult = true;

            // The non-short-circuit & runs every check even after one fails, so message and
            // conflictedIds collect results from all parts. When the child-care definition is
            // selected and isChildOrMemberCareValid is false, the sick-leave check is skipped and
            // counts as passed. The member-care check is skipped and passes whenever that flag is
            // false.
            canSetResult &= CanChangeEvent(
                                this.hospitalStayEventId,
                                this.hospitalStayInstance,
                                this.hospitalStayDateFrom,
                                this.hospitalStayDateTo,
                                isWaitingPeriod &&
                                    IsInWaitingPeriodRange(
                                        this.hospitalStayInstance,
                                        waitingPeriodDateFrom,
                                        waitingPeriodDateTo),
                                ref message,
                                ref isWarning,
                                ref conflictedIds) &
                       ((this.sickLeaveEventId == AbsenceMappings.EventsIds["Opieka nad dzieckiem"] &&
                            !isChildOrMemberCareValid) ||
                        CanChangeEvent(
                            this.sickLeaveEventId,
                            this.sickLeaveInstance,
                            this.sickLeaveDateFrom,
                            this.sickLeaveDateTo,
                            isWaitingPeriod &&
                                IsInWaitingPeriodRange(
                                    this.sickLeaveInstance,
                                    waitingPeriodDateFrom,
                                    waitingPeriodDateTo),
                            ref message,
                            ref isWarning,
                            ref conflictedIds)) &
                       (!isChildOrMemberCareValid ||
                        CanChangeEvent(
                            this.memberCareEventId,
                            this.memberCareInstance,
                            this.memberCareDateFrom,
                            this.memberCareDateTo,
                            isWaitingPeriod &&
                                IsInWaitingPeriodRange(
                                    this.memberCareInstance,
                                    waitingPeriodDateFrom,
                                    waitingPeriodDateTo),
                            ref message,
                            ref isWarning,
                            ref conflictedIds));

            // Ids that no longer resolve to an event are dropped while building the result.
            conflictedAbsences = ToConflictedData(conflictedIds);
            return canSetResult;
        }

        /// <summary>
        /// Plans a new event for each part that has both dates and a positive definition id,
        /// without looking at loaded instances. Each callback assigns the resulting instance back
        /// to its field.
        /// </summary>
        public bool SaveEvents(out string message)
        {
            message = null;

            if (this.empId < 1)
            {
                return false;
            }

            List<UpdateEvent> updateEvents = new List<UpdateEvent>();

            if (hasHospitalStay)
            {
                updateEvents.Add(new UpdateEvent(
                                     eventsModel: this.eventsModel,
                                     empId: this.empId,
                                     evId: this.hospitalStayEventId,
                                     eventFrom: this.hospitalStayDateFrom,
                                     eventTo: this.hospitalStayDateTo,
                                     setInstAction: (i) => this.hospitalStayInstance = i));
            }

            if (this.hasSickLeave)
            {
                updateEvents.Add(new UpdateEvent(
                                     eventsModel: this.eventsModel,
                                     empId: this.empId,
                                     evId: this.sickLeaveEventId,
                                     eventFrom: this.sickLeaveDateFrom,
                                     eventTo: this.sickLeaveDateTo,
                                     setInstAction: (i) => this.sickLeaveInstance = i));
            }

            if (this.hasMemberCare)
            {
                updateEvents.Add(new UpdateEvent(
                                     eventsModel: this.eventsModel,
                                     empId: this.empId,
                                     evId: this.memberCareEventId,
                                     eventFrom: this.memberCareDateFrom,
                                     eventTo: this.memberCareDateTo,
                                     setInstAction: (i) => this.memberCareInstance = i));
            }

            // errorsAsWarnings is passed on so that the same error codes that are downgraded
            // during validation are treated the same way here.
            return UpdateEventsList(updateEvents, out message, errorsAsWarnings);
        }

        /// <summary>
        /// Plans the removal of every loaded part. Each callback assigns whatever instance it
        /// receives back to the matching field.
        /// </summary>
        public bool RemoveEvents(out string message)
        {
            message = null;

            if (this.empId < 1)
            {
                return false;
            }

            List<UpdateEvent> instances = new List<UpdateEvent>();
            if (hospitalStayInstance != null)
            {
                instances.Add(new UpdateEvent(
                                     eventsModel: this.eventsModel,
                                     empId: this.empId,
                                     instance: this.hospitalStayInstance,
                                     (i) => this.hospitalStayInstance = i));
            }

            if (sickLeaveInstance != null)
            {
                instances.Add(new UpdateEvent(
                                     eventsModel: this.eventsModel,
                                     empId: this.empId,
                                     instance: this.sickLeaveInstance,
                                     (i) => this.sickLeaveInstance = i));
            }

            if (memberCareInstance != null)
            {
                instances.Add(new UpdateEvent(
                                     eventsModel: this.eventsModel,
                                     empId: this.empId,
                                     instance: this.memberCareInstance,
                                     (i) => this.memberCareInstance = i));
            }

            return UpdateEventsList(instances, out message, errorsAsWarnings);
        }

        /// <summary>
        /// Turns the difference between each part's planned dates and its loaded instance into
        /// remove, update or add steps. A loaded instance that overlaps the waiting period is
        /// always removed and added again instead of updated.
        /// </summary>
        public bool UpdateEvents(
            out string message,
            bool isWaitingPeriod,
            DateTime? waitingPeriodDateFrom,
            DateTime? waitingPeriodDateTo)
        {
            message = null;

            if (this.empId < 1)
            {
                return false;
            }

            List<UpdateEvent> updateEvents = new List<UpdateEvent>();

            var hospitalUpdateEventsList = this.GetUpdateEvents(
                this.hospitalStayEventId,
                this.hospitalStayInstance,
                this.hospitalStayDateFrom,
                this.hospitalStayDateTo,
                isWaitingPeriod &&
                    IsInWaitingPeriodRange(
                        this.hospitalStayInstance,
                        waitingPeriodDateFrom,
                        waitingPeriodDateTo));
            // GetUpdateEvents creates its steps with no callback. The callback is attached here so
            // that each step writes back into the field of its own part.
            hospitalUpdateEventsList.ForEach(ev => ev.SetInstanceAction = (i) => this.hospitalStayInstance = i);
            updateEvents.AddRange(hospitalUpdateEventsList);

            var sickLeaveUpdateEventsList = this.GetUpdateEvents(
                this.sickLeaveEventId,
                this.sickLeaveInstance,
                this.sickLeaveDateFrom,
                this.sickLeaveDateTo,
                isWaitingPeriod &&
                    IsInWaitingPeriodRange(
                        this.sickLeaveInstance,
                        waitingPeriodDateFrom,
                        waitingPeriodDateTo));
            sickLeaveUpdateEventsList.ForEach(ev => ev.SetInstanceAction = (i) => this.sickLeaveInstance = i);
            updateEvents.AddRange(sickLeaveUpdateEventsList);

            var memberCareUpdateEventsList = this.GetUpdateEvents(
                this.memberCareEventId,
                this.memberCareInstance,
                this.memberCareDateFrom,
                this.memberCareDateTo,
                isWaitingPeriod &&
                    IsInWaitingPeriodRange(
                        this.memberCareInstance,
                        waitingPeriodDateFrom,
                        waitingPeriodDateTo));
            memberCareUpdateEventsList.ForEach(ev => ev.SetInstanceAction = (i) => this.memberCareInstance = i);
            updateEvents.AddRange(memberCareUpdateEventsList);

            // OrderBy is stable, so steps with the same Action value keep the order hospital stay,
            // sick leave, member care.
            updateEvents = updateEvents.OrderBy(e => e.Action).ToList();
            List<UpdateEvent> toUpdate = updateEvents.Where(e => e.Action == UpdateEventAction.ToUpdate).ToList();
            // When two parts are updated and the first one's new range overlaps the second one's
            // current dates, the two are swapped. This puts the second first, so that it leaves
            // the shared days before the first moves onto them. Example: hospital days 1–3 to 1–5
            // and sick leave days 4–10 to 6–10; range 1–5 meets the current 4–10, so the sick
            // leave is updated first.
            if (toUpdate.Count() == 2)
            {
                int toUpdateIndexOne = updateEvents.IndexOf(toUpdate[0]);
                int toUpdateIndexTwo = updateEvents.IndexOf(toUpdate[1]);
                // The ranges are disjoint when the new end falls before the other's current start
                // or the new start falls after its current end.
                if (!(toUpdate[0].DateToToSet < toUpdate[1].CurrentInstance.DataOd ||
                    toUpdate[0].DateFromToSet > toUpdate[1].CurrentInstance.DataDo))
                {
                    updateEvents[toUpdateIndexOne] = toUpdate[1];
                    updateEvents[toUpdateIndexTwo] = toUpdate[0];
                }
            }

            return UpdateEventsList(updateEvents, out message, errorsAsWarnings);
        }

        /// <summary>
        /// Executes every open loaded part and replaces each field with the re-read instance.
        /// Closed or missing parts count as success.
        /// </summary>
        public bool ConfirmEvents(out string message)
        {
            bool result = true;

            message = null;
            if (this.empId < 1)
            {
                return false;
            }

            // The non-short-circuit & attempts all three confirmations even after one fails. The
            // ref arguments let ConfirmEvent replace the fields directly.
            if (!(result &
                ConfirmEvent(ref this.hospitalStayInstance) &
                ConfirmEvent(ref this.sickLeaveInstance) &
                ConfirmEvent(ref this.memberCareInstance)))
            {
                message = Properties.AbsenceRegistrationResources.AbsenceExecuteError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Odczytuje wartości składników dla kadry dla zwolnień
        /// </summary>
        /// <param name="values">Lista odczytanych wartości ze wszystkich zwolnień</param>
        /// <param name="value">Wartość odczytana z aktualnie wybranego zwolnienia</param>
        /// <param name="compId">Id składnika, który ma zostać odczytany</param>
        /// <param name="attrId">Id atrybutu składnika, który ma zostać odczytany</param>
        /// <param name="message">Komunikat jeżeli składniki posiadają inne wartości</param>
        /// <param name="allRange">True jeżeli wartość składnika ma zostać odczytana z całego zakresu dat; false jeżeli tylko z zakresu dat zwolnienia</param>
        public bool ReadHrData(out List<string> values, out string value, int compId, int attrId, out string message, bool allRange = false)
        {
            message = null;
            values = new List<string>();
            value = null;

            // The instances property never returns null, so this early return never triggers.
            if (instances == null)
            {
                return false;
            }

            string elementName = null;
            string fieldName = null;
            List<string> inAllValues = new List<string>();

            // Open instances supply the value stored in related data, with the eZLA record as a
            // fallback when bit 8 of Flagi4 is set. Closed instances supply the component values
            // that hrMgr holds for their event id.
            foreach (var evInst in instances)
            {
                if (evInst != null)
                {
                    List<string> newValues = new List<string>();

                    //Jeżeli zwolnienie otwarte to pobieramy wartość zapisaną w danych LA oraz danych z eZLA i zwracamy pierwszą wartość
                    if (!evInst.IsClosed)
                    {
                        var additionalAttrValue = this.absenceStatesRepo.ReadRelatedHrDataOrNull((int)evInst.IdInst, compId, attrId)?.Value;
                        if (additionalAttrValue == null && (evInst.Flagi4 & 8) != 0)
                        {
                            var ezlaValue = this.ezlaRepository.GetEzlaDataByEventId(evInst.IdInst);
                            additionalAttrValue = GetEzlaValue(ezlaValue, compId, attrId);
                        }

                        newValues.Add(additionalAttrValue);
                    }
                    // Jeżeli zwolnienie zamknięte to pobieramy wartości ze składników zapisanych przy zamknięciu
                    else
                    {
                        // The full time range is used when allRange is set or when the instance
                        // lacks a date; otherwise the read is limited to the instance's own dates.
                        var range = new DateRange(DateTime.MinValue, DateTime.MaxValue);
                        if (!allRange)
                        {
                            if (evInst.DataOd != null && evInst.DataDo != null)
                            {
                                range = new DateRange((DateTime)evInst.DataOd, (DateTime)evInst.DataDo);
                            }
                        }

                        var componentValues = ReadComponents(compId, attrId, range, ref elementName, ref fieldName, evInst.IdInst);
                        // Only values from closed instances feed the mismatch check below; values
                        // from open instances are never compared.
                        inAllValues.AddRange(componentValues);
                        newValues.AddRange(componentValues);
                    }

                    // value holds the first value read for the instance that matches InstanceId,
                    // and stays null if that instance produced none.
                    if (evInst.IdInst == this.InstanceId)
                    {
                        value = newValues.FirstOrDefault();
                    }

                    values.AddRange(newValues);
                }
            }

            // A message is produced when closed instances disagree. The element and field names
            // come from the first component that was read.
            if (inAllValues.Distinct().Count() > 1)
            {
                message = "W danych kadrowych w elemencie" + (elementName == null ? " " : " '" + elementName + "' ") +
                    "występują różnice w polu" + (fieldName == null ? "" : " '" + fieldName + "'") + ".";
            }

            return true;
        }

        /// <summary>
        /// Records the ids of all loaded parts as one linkage, which SetInstances later reads back
        /// through ReadLinkedInstances. This should be called after the instances exist, since new
        /// parts only receive ids when they are saved.
        /// </summary>
        public bool SaveInstances()
        {
            List<int> saveInstList = new List<int>();

            if (this.hospitalStayInstance != null)
            {
                saveInstList.Add((int)this.hospitalStayInstance.IdInst);
            }

            if (this.sickLeaveInstance != null)
            {
                saveInstList.Add((int)this.sickLeaveInstance.IdInst);
            }

            if (this.memberCareInstance != null)
            {
                saveInstList.Add((int)this.memberCareInstance.IdInst);
            }

            return this.absenceStatesRepo.SaveInstancesLinkages(saveInstList.ToArray());
        }

        /// <summary>
        /// Open instances get the four values written to related data for component 14771. Closed
        /// instances with both dates get them written into the HR component through
        /// UpdateMedicalHrData. Closed instances missing a date are skipped. Each failure sets the
        /// result to false, but the loop still continues.
        /// </summary>
        public bool SaveMedicalHrData(string series, string number, DictionaryElement relationshipCode, DateTime? familyMemberBirthdate)
        {
            if (instances == null) return false;

            bool result = true;
            foreach (var evInst in instances)
            {
                if (evInst != null)
                {
                    if (!evInst.IsClosed)
                    {
                        if (!this.absenceStatesRepo.SaveRelatedHrData((int)evInst.IdInst, 14771, 14810, series))
                        {
                            result = false;
                        } 

                        if (!this.absenceStatesRepo.SaveRelatedHrData((int)evInst.IdInst, 14771, 14809, number))
                        {
                            result = false;
                        }

                        // A missing relationship element is stored as zero.
                        if (!this.absenceStatesRepo.SaveRelatedHrData((int)evInst.IdInst, 14771, 16124, relationshipCode?.ValueId ?? 0))
                        {
                            result = false;
                        }

                        if (!this.absenceStatesRepo.SaveRelatedHrData((int)evInst.IdInst, 14771, 16125, familyMemberBirthdate))
                        {
                            result = false;
                        }
                    }
                    else if (evInst.DataOd != null)
                    { 
                        if (evInst.DataDo != null &&
                            !UpdateMedicalHrData(series, number, relationshipCode, familyMemberBirthdate, evInst.IdInst))
                        {
                            result = false;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Follows the same open/closed split as SaveMedicalHrData, but for component 14320. A
        /// closed instance's write is limited to that instance's own date range.
        /// </summary>
        public bool SaveBenefitHrData(DictionaryElement sickCode, bool isRehabilitationBenefit)
        {
            if (this.instances == null)
            {
                return false;
            }

            bool result = true;
            foreach (var evInst in instances)
            {
                if (evInst != null)
                {
                    if (!evInst.IsClosed)
                    {
                        if (!this.absenceStatesRepo.SaveRelatedHrData((int)evInst.IdInst, 14320, 14308, sickCode?.ValueId ?? 0))
                        {
                            result = false;
                        }

                        // Attribute 14305 receives the ValueId of the rehabilitation element as
                        // text when the flag is set. It receives an empty string when the flag is
                        // clear or no such element exists.
                        if (!this.absenceStatesRepo.SaveRelatedHrData(
                                (int)evInst.IdInst,
                                14320,
                                14305,
                                isRehabilitationBenefit ?
                                    this.ReadDictionary(DictionaryName.TytulZasilku).FirstOrDefault(c => c.Value == RehabilitationBenefitString)?.ValueId.ToString() ?? string.Empty :
                                    string.Empty))
                        {
                            result = false;
                        }
                    }
                    else if (evInst.DataOd != null)
                    {
                        if (evInst.DataDo != null &&
                            !UpdateBenefitHrData(sickCode, isRehabilitationBenefit, new DateRange((DateTime)evInst.DataOd, (DateTime)evInst.DataDo), evInst.IdInst))
                        {
                            result = false;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the TakNie element whose Attribute is "0" into component 14302 over the given
        /// range. A null bound stands for an open end.
        /// </summary>
        public bool SaveEmployeeInWaitingPeriodHrData(DateTime? from, DateTime? to)
        {
            if (this.empId < 1 ||
                (from.HasValue &&
                to.HasValue &&
                from > to))
            {
                // A reversed range is rejected. A range with only one bound is accepted and left
                // open on the other side.
                return false;
            }

            DateRange range = new DateRange(from ?? DateTime.MinValue, to ?? DateTime.MaxValue);
            HrDataComponentValue hrValue = HrDataComponentValue.CreateForUpdate(14302, range);
            DictionaryElement elem = this.dictionaryStorage?.Read(DictionaryName.TakNie)?.Elements?.FirstOrDefault(e => e.Attribute == "0");

            // When no such dictionary element exists, nothing is written and the method still
            // returns true.
            if (elem != null)
            {
                // The first existing value in the range decides the path: an existing value is
                // updated in place, otherwise a new value is appended over the full time range.
                var hrDataComponentValue = this.storageFactory(empId)
                    ?.ReadComponent(14302, range)
                    ?.FirstOrDefault();
                hrValue = hrValue.AddOrUpdateAttribute(14302, HrValueType.single_element_from_dictionary, HrDataValue.From(elem.DictId, elem.ValueId));
                if (hrDataComponentValue != null)
                {
                    if (this.storageFactory(this.empId)?.UpdateComponentValue(hrValue, 0, range) != true)
                    {
                        return false;
                    }
                }
                else if (this.storageFactory(this.empId)?.AppendComponentValue(hrValue, DateRange.FromMinToMax) != true)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True when the first value of component 14302 in the requested range holds the TakNie
        /// element whose Attribute is "0". The value's own range is returned with open ends mapped
        /// to null.
        /// </summary>
        public bool ReadEmployeeInWaitingPeriod(DateTime? dateFrom, DateTime? dateTo, out DateTime? cDateFrom, out DateTime? cDateTo)
        {
            cDateFrom = cDateTo = null;

            if (this.empId < 1 ||
                !dateFrom.HasValue ||
                !dateTo.HasValue ||
                dateFrom > dateTo)
            {
                // Both bounds are required here, unlike in the save method.
                return false;
            }

            var val = this.storageFactory(this.empId)
                    ?.ReadComponent(14302, new DateRange(dateFrom ?? DateTime.MinValue, dateTo ?? DateTime.MaxValue))
                    ?.FirstOrDefault();
            // The extreme DateTime bounds mark an open end and come back as null.
            cDateFrom = (val?.Range?.Begin == DateTime.MinValue || val?.Range?.Begin == null) ? null : val?.Range?.Begin;
            cDateTo = (val?.Range?.End == DateTime.MaxValue || val?.Range?.End == null) ? null : val?.Range?.End;
            var id = this.dictionaryStorage?.Read(DictionaryName.TakNie)?.Elements?.FirstOrDefault(e => e.Attribute == "0")?.ValueId;
            if (val != null && id.HasValue)
            {
                // A value in the range with any other element gives false, just as a missing value
                // or a missing dictionary element does.
                return val.GetAttrOrNull(14302)?.ElementId == id;
            }

            return false;
        }

        public IEnumerable<DictionaryElement> ReadDictionary(DictionaryName dictName) => this.dictionaryStorage.Read(dictName).Elements;

        /// <summary>
        /// The constraints are computed from all loaded parts for the current employee.
        /// </summary>
        public DateConstraints GetDatesConstraints()
        {
            return eventsModel.GetDatesConstraints(
                this.instances.ToArray(),
                this.empId);
        }

        public bool IsDayEnabled(DateTime date)
        {
            return eventsModel.IsDayEnabled(date, this.empId);
        }

        public bool HasPermissionToExecuteEvent()
        {
            return this.eventsModel.HasPermissionToExecuteEvents();
        } 

        #endregion

        #region helper methods

        /// <summary>
        /// Converts one field of an eZLA record into the same string form that ReadHrData returns
        /// for the given component and attribute. Any combination not handled here yields null.
        /// </summary>
        private string GetEzlaValue(IEzlaData ezla, int compId, int attrId)
        {
            if (ezla == null)
            {
                return null;
            }

            // uzupełnij dodatkowe atrybuty
            if (compId == 14320)
            {
                // kod choroby
                if (attrId == 14308)
                {
                    // The disease code is looked up by the element's text Value and returned as
                    // its ValueId, or null when it is not in the dictionary.
                    var diagnoseCode = ReadDictionary(DictionaryName.KodyChoroby).FirstOrDefault(i => i.Value == ezla.Code);
                    if (diagnoseCode == null)
                    {
                        return null;
                    }

                    return diagnoseCode.ValueId.ToString();
                }
            }
            else if (compId == 14771)
            {
                // seria zaświadczenia
                if (attrId == 14810)
                {
                    return ezla.Seria;
                }
                // numer zaświadczenia
                else if (attrId == 14809)
                {
                    return ezla.Numer;
                }
                // Stopień pokrewieństwa                    
                else if (attrId == 16124)
                {
                    // The relationship is looked up by the element's Attribute, not its Value, and
                    // returned as its ValueId.
                    var relationshipCode = ReadDictionary(DictionaryName.KodPokrewienstwa).FirstOrDefault(i => i.Attribute == ezla.KodPokrewienstwa);
                    if (relationshipCode == null)
                    {
                        return null;
                    }

                    return relationshipCode.ValueId.ToString();
                }
                // Data urodzenia członka rodziny
                else if (attrId == 16125)
                {
                    // Uses the same yyyy-MM-dd form that SetData uses for dates.
                    return ezla.DataUrodzeniaOsobyPodOpieka?.ToString("yyyy-MM-dd");
                }
            }

            return null;
        }

        /// <summary>
        /// Executes one open instance and replaces the caller's reference with the re-read result.
        /// A null or already closed instance counts as success without doing anything.
        /// </summary>
        private bool ConfirmEvent(ref IEventInstance instance)
        {
            if (instance == null || instance.IsClosed)
            {
                return true;
            }

            // The named action is marked inactive for this instance before the execution below.
            this.eventsModel.SetUnactiveAction(
                instance,
                new List<string>() { "Zestawienie rozliczenia zasiłków" });

            // Re-reading after execution gives the caller the instance's state after execution
            // rather than the stale reference.
            if (!this.eventsModel.ExecuteEvent(instance) ||
                !this.eventsModel.GetEventById(instance.IdInst, out IEventInstance newInstance))
            {
                return false;
            }

            instance = newInstance;

            // For the three definitions listed in actionDictionary, an extra action is executed
            // after confirmation. If it fails, the reference has already been replaced, but the
            // result is false.
            if (instance.IdDef == AbsenceMappings.EventsIds["Choroba zawodowa"] ||
                instance.IdDef == AbsenceMappings.EventsIds["Wypadek przy pracy"] ||
                instance.IdDef == AbsenceMappings.EventsIds["Wypadek w drodze do/z pracy"])
            {
                // The dictionary key is the definition id, so only the three ids checked above can
                // be looked up here.
                if (!this.eventsModel.ExecuteAction(instance, this.actionDictionary[(int)instance.IdDef]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Collects, as text, the value of one attribute from every component row tied to the given
        /// event id. The row index is 1-based up to GetValuesCount.
        /// </summary>
        private List<string> ReadComponents(int compId, int attrId, DateRange range, ref string elementName, ref string fieldName, long eventId)
        {
            List<string> values = new List<string>();
            if (this.empId < 1 || range == null)
            {
                return values;
            }

            // GetComponent resets hrMgr, so any component loaded earlier is no longer available
            // after this call.
            var hrComponent = GetComponent(range, compId);
            if (hrComponent == null)
            {
                return values;
            }

            // The names are filled only once, so across several instances they come from the first
            // component read.
            elementName = elementName ?? hrComponent.GetName();
            fieldName = fieldName ?? hrComponent.GetAttrName(hrComponent.GetAttribIndexById(attrId));

            for (int i = 1; i <= hrComponent.GetValuesCount(); i++)
            {
                if (hrComponent.GetEventID(i) == eventId &&
                    hrComponent.GetValue(out IHRValue value, i, hrComponent.GetAttribIndexById(attrId)))
                {
                    string val = null;
                    // Dictionary attributes yield the element id, single values their number,
                    // dates the LMD text, and anything else the string value.
                    switch (value.ValueType)
                    {
                        case HrValueType.single_element_from_dictionary:
                            val = value.Id_elmentu.ToString();
                            break;
                        case HrValueType.single:
                            val = value.Value.ToString();
                            break;
                        case HrValueType.date:
                            val = value.LMD.ToString();
                            break;
                        default:
                            val = value.StrValue;
                            break;
                    }

                    values.Add(val);
                }
            }

            return values;
        }

        /// <summary>
        /// Decision table shared with CanChangeEvent. No instance and no dates gives nothing. An
        /// instance with no dates gives a removal. An instance with both dates and the same
        /// definition outside the waiting period gives an in-place update. An instance with both
        /// dates and a different positive definition, or inside the waiting period, gives a removal
        /// followed by an add. No instance with both dates and a positive id gives an add. A single
        /// missing date matches no case and yields an empty list.
        /// </summary>
        private List<UpdateEvent> GetUpdateEvents(
            int eventId,
            IEventInstance instance,
            DateTime? eventFrom,
            DateTime? eventTo,
            bool isInWaitingPeriodRange)
        {
            List<UpdateEvent> updateList = new List<UpdateEvent>();

            if (instance == null &&
                eventFrom == null &&
                eventTo == null)
            {
                return updateList;
            }

            bool removeOnlyCondition = instance != null &&
                eventFrom == null &&
                eventTo == null;

            bool updateOnlyCondition = instance != null &&
                eventFrom != null &&
                eventTo != null &&
                instance.IdDef == eventId &&
                !isInWaitingPeriodRange;

            bool removeAndAddCondition = instance != null &&
                eventFrom != null &&
                eventTo != null &&
                (instance.IdDef != eventId &&
                eventId > 0 ||
                isInWaitingPeriodRange);

            bool addOnlyCondition = instance == null &&
                eventFrom != null &&
                eventTo != null &&
                eventId > 0;

            // The removal comes before the add, so in the remove-and-add case the old instance is
            // dropped first.
            if (removeOnlyCondition || removeAndAddCondition)
            {
                updateList.Add(new UpdateEvent(
                                        eventsModel: this.eventsModel,
                                        empId: this.empId,
                                        instance: instance,
                                        setInstAction: null));
            }

            if (updateOnlyCondition)
            {
                updateList.Add(new UpdateEvent(
                                        eventsModel: this.eventsModel,
                                        empId: this.empId,
                                        evId: eventId,
                                        eventFrom: eventFrom,
                                        eventTo: eventTo,
                                        currentInstance: instance,
                                        setInstAction: null));
            }

            if (removeAndAddCondition || addOnlyCondition)
            {
                updateList.Add(new UpdateEvent(
                                        eventsModel: this.eventsModel,
                                        empId: this.empId,
                                        evId: eventId,
                                        eventFrom: eventFrom,
                                        eventTo: eventTo,
                                        setInstAction: null));
            }

            return updateList;
        }

        /// <summary>
        /// Plain overlap test. Lifted comparisons against a null bound are false, so a null bound
        /// never excludes anything. With both bounds null, every loaded instance counts as in
        /// range; a missing instance never does.
        /// </summary>
        private bool IsInWaitingPeriodRange(IEventInstance instance, DateTime? waitingPeriodDateFrom, DateTime? waitingPeriodDateTo)
        {
            if (instance != null)
            {
                return !(instance.DataDo < waitingPeriodDateFrom ||
                    instance.DataOd > waitingPeriodDateTo);
            }
            return false;
        }

        /// <summary>
        /// Checks one part through the same decision table as GetUpdateEvents. Only the first
        /// message is kept, and conflicting event ids are added to conflictedIds. A failure whose
        /// last error code is in errorsAsWarnings returns true and sets isWarning.
        /// </summary>
        private bool CanChangeEvent(int eventId,
            IEventInstance instance,
            DateTime? eventFrom,
            DateTime? eventTo,
            bool isInWaitingPeriodRange,
            ref string message,
            ref bool isWarning,
            ref List<int> conflictedIds)
        {
            if (instance == null &&
                eventFrom == null &&
                eventTo == null)
            {
                return true;
            }

            bool removeOnlyCondition = instance != null &&
                eventFrom == null &&
                eventTo == null;

            bool updateOnlyCondition = instance != null &&
                eventFrom != null &&
                eventTo != null &&
                instance.IdDef == eventId &&
                !isInWaitingPeriodRange;

            bool removeAndAddCondition = instance != null &&
                eventFrom != null &&
                eventTo != null &&
                (instance.IdDef != eventId &&
                eventId > 0 ||
                isInWaitingPeriodRange);

            bool addOnlyCondition = instance == null &&
                eventFrom != null &&
                eventTo != null &&
                eventId > 0;

            string detMessage = null;
            string desc = null;
            EventErrorCode errCode = EventErrorCode.ERROR_IEV_OK;
            var result = true;

            if (removeOnlyCondition || removeAndAddCondition)
            {
                // A removal failure is kept in result, so in the remove-and-add case the add
                // checks below can only keep the result false.
                result = this.eventsModel.CanRemoveEvent(instance.IdInst, out detMessage, out errCode);
                message = message ?? detMessage;
            }

            List<int> conflictedEventsIds = new List<int>();
            if (removeAndAddCondition || updateOnlyCondition || addOnlyCondition)
            {
                // The span covered by all currently loaded parts decides whether the new range is
                // checked alone or alongside the related instances.
                var minDateFrom = this.instances?.Min(i => i.DataOd);
                var maxDateTo = this.instances?.Max(i => i.DataDo);

                // The new range lies entirely outside the current span, or there is no span, so it
                // is checked with no list of related instances or definitions.
                if (minDateFrom == null || maxDateTo == null ||
                    eventFrom > maxDateTo || eventTo < minDateFrom)
                {
                    if (updateOnlyCondition)
                    {
                        result &= this.eventsModel.CanUpdateEvent(instance, (DateTime)eventFrom, (DateTime)eventTo, out detMessage, out desc, out errCode, out conflictedEventsIds, null, null);
                    }
                    else
                    {
                        result &= this.eventsModel.CanAddEvent(empId, eventId, (DateTime)eventFrom, (DateTime)eventTo, out detMessage, out desc, out errCode, out conflictedEventsIds, null);
                    }
                }
                else
                {
                    if (updateOnlyCondition)
                    {
                        var instIdList = new List<int>();
                        instIdList.AddRange(this.instances.Select(i => (int)i.IdInst));
                        // When overlapping the span, the update check receives the ids of all
                        // loaded instances.
                        result &= this.eventsModel.CanUpdateEvent(instance, (DateTime)eventFrom, (DateTime)eventTo, out detMessage, out desc, out errCode, out conflictedEventsIds, null, instIdList);
                    }
                    else
                    {
                        var eventIdList = new List<int>();
                        eventIdList.AddRange(this.instances.Select(i => (int)i.IdDef));
                        // An add that overlaps the span is checked in up to three pieces. The part
                        // inside the span is checked with the list of loaded definition ids, and
                        // any part before or after the span is checked alone. Example: span days
                        // 5–15 and new days 1–20 give checks on days 5–15, 1–4 and 16–20.
                        result &= this.eventsModel.CanAddEvent(empId, eventId, (eventFrom >= minDateFrom ? eventFrom : minDateFrom).Value, (eventTo <= maxDateTo ? eventTo : maxDateTo).Value, out detMessage, out desc, out errCode, out conflictedEventsIds, eventIdList);
                        message = message ?? detMessage;
                        AddToConflictedIds(ref conflictedIds, conflictedEventsIds);
                        result &= (eventFrom >= minDateFrom) || this.eventsModel.CanAddEvent(this.empId, eventId, (DateTime)eventFrom, (DateTime)minDateFrom.Value.AddDays(-1), out detMessage, out desc, out errCode, out conflictedEventsIds, null);
                        message = message ?? detMessage;
                        AddToConflictedIds(ref conflictedIds, conflictedEventsIds);
                        result &= (eventTo <= maxDateTo) || this.eventsModel.CanAddEvent(this.empId, eventId, (DateTime)maxDateTo.Value.AddDays(1), (DateTime)eventTo, out detMessage, out desc, out errCode, out conflictedEventsIds, null);
                    }
                }

                message = message ?? detMessage;
                AddToConflictedIds(ref conflictedIds, conflictedEventsIds);
            }

            // errCode holds the code from the last check made, so only that code decides whether
            // the failure becomes a warning.
            if (result)
            {
                return true;
            }

            if (errorsAsWarnings.Contains(errCode))
            {
                isWarning = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the list when it is null, and then appends only ids that are not already
        /// present. Except also removes duplicates within ids.
        /// </summary>
        private void AddToConflictedIds(ref List<int> conflictedIds, List<int> ids)
        {
            if (conflictedIds == null)
            {
                conflictedIds = new List<int>();
            }

            if (ids == null || ids.Count == 0)
            {
                return;
            }

            // Except returns distinct elements, so an id repeated in ids is added at most once.
            conflictedIds.AddRange(ids.Except(conflictedIds));
        }

        /// <summary>
        /// Writes series, number, relationship and family-member birthdate into every row of
        /// component 14771 tied to the event, and then saves through hrMgr. Here result set to true
        /// marks a failure. Rows in an accounted period are skipped by the setters but count as
        /// written.
        /// </summary>
        private bool UpdateMedicalHrData(string series, string number, DictionaryElement relationshipCode, DateTime? familyMemberBirthdate, long eventId)
        {
            // Reads over the whole time range, because rows for this event are found by event id
            // rather than by date.
            IHRComponent hrComponent = GetComponent(new DateRange(DateTime.MinValue, DateTime.MaxValue), 14771);
            if (hrComponent == null)
            {
                return false;
            }

            var attIndex = hrComponent.GetAttribIndexById(14810);
            var attIndex2 = hrComponent.GetAttribIndexById(14809);
            var attIndex3 = hrComponent.GetAttribIndexById(16124);
            // Data urodzenia członka rodziny
            var attIndex4 = hrComponent.GetAttribIndexById(16125);
            var result = false;

            for (int i = 1; i <= hrComponent.GetValuesCount(); i++)
            {
                if (hrComponent.GetEventID(i) == eventId)
                {
                    if (!SetStringHrValue(hrComponent, i, attIndex, series))
                    {
                        result = true;
                    }

                    if (!SetStringHrValue(hrComponent, i, attIndex2, number))
                    {
                        result = true;
                    }

                    if (GetHrValue(hrComponent, i, attIndex3, out IHRValue value))
                    {
                        // The relationship is written only when it differs; a missing code
                        // compares and is written as zero.
                        if (value?.Id_elmentu != (relationshipCode?.ValueId ?? 0))
                        {
                            if (!SetDictHrValue(hrComponent, i, attIndex3, relationshipCode?.ValueId ?? 0))
                            {
                                result = true;
                            }
                        }
                    }

                    if (!SetDateTimeValue(hrComponent, i, attIndex4, familyMemberBirthdate))
                    {
                        result = true;
                    }
                }
            }

            // Returns false when any write failed or when saving fails. When a write fails,
            // SaveValues is not called because the || short-circuits.
            if (result || !this.hrMgr.SaveValues())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the disease code and the benefit title into rows of component 14320 tied to the
        /// event within the given range. As in UpdateMedicalHrData, result set to true marks a
        /// failure.
        /// </summary>
        private bool UpdateBenefitHrData(DictionaryElement sickCode, bool isRehabilitationBenefit, DateRange range, long eventId)
        {
            IHRComponent hrComponent = GetComponent(range, 14320);
            if (hrComponent == null)
            {
                return false;
            }

            var attIndex = hrComponent.GetAttribIndexById(14308);
            var attIndex2 = hrComponent.GetAttribIndexById(14305);
            var rehabilitationBenefitDictElement = this.dictionaryStorage?.Read(DictionaryName.TytulZasilku)?.Elements?.FirstOrDefault(e => e.Value == RehabilitationBenefitString);
            var result = false;

            for (int i = 1; i <= hrComponent.GetValuesCount(); i++)
            {
                if (hrComponent.GetEventID(i) == eventId)
                {
                    if (GetHrValue(hrComponent, i, attIndex, out IHRValue value))
                    {
                        if (value?.Id_elmentu != (sickCode?.ValueId ?? 0))
                        {
                            if (!SetDictHrValue(hrComponent, i, attIndex, sickCode?.ValueId ?? 0))
                            {
                                result = true;
                            }
                        }
                    }

                    // Setting the flag writes the rehabilitation element. Clearing it does not
                    // write an empty value; the row is unfixed only while it still holds that
                    // element and its period is not yet accounted.
                    if (isRehabilitationBenefit)
                    {
                        if (!SetDictHrValue(hrComponent, i, attIndex2, rehabilitationBenefitDictElement?.ValueId ?? 0))
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        if (GetHrValue(hrComponent, i, attIndex2, out IHRValue value2))
                        {
                            if (value2 != null && value2.Id_elmentu == (rehabilitationBenefitDictElement?.ValueId ?? 0) && !this.periodMgr.IsAccountedForHrData(empId, hrComponent.GetId(), value2.BeginDate, value2.EndDate))
                            {
                                hrComponent.UnFixInitValue(i, attIndex2);
                            }
                        }
                    }
                }
            }

            if (result || !this.hrMgr.SaveValues())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// hrMgr is shared state. Each call frees the loaded values and component set, then loads
        /// only this one component for empId over the range. Any component obtained earlier should
        /// be treated as gone, and the free, select, add, load order must be kept before
        /// GetComponent can find the component.
        /// </summary>
        private IHRComponent GetComponent(DateRange range, long compId)
        {
            if (this.empId < 1)
            {
                return null;
            }

            this.hrMgr.FreeValues();
            this.hrMgr.FreeHRComponentsSet();
            this.hrMgr.SetEmpId(this.empId);
            this.hrMgr.AddHRComponent(compId);
            this.hrMgr.LoadValues(range.Begin, range.End);

            this.hrMgr.GetComponent(out IHRComponent hrComponent, compId);

            return hrComponent;
        }

        /// <summary>
        /// The attrId parameter receives an attribute index from GetAttribIndexById. A row in an
        /// already accounted period is left untouched but reported as success. After a successful
        /// write, DoInitValues is called on the same row and attribute.
        /// </summary>
        private bool SetStringHrValue(IHRComponent hrComponent, int index, int attrId, string value)
        {
            if (!hrComponent.GetValue(out IHRValue val, index, attrId))
            {
                return false;
            }

            if (this.periodMgr.IsAccountedForHrData(this.empId, hrComponent.GetId(), val.BeginDate, val.EndDate))
            {
                return true;
            }

            val.StrValue = value;
            if (!hrComponent.SetValue(val, index, attrId))
            {
                return false;
            }

            hrComponent.DoInitValues(index, attrId);

            return true;
        }

        /// <summary>
        /// Works like SetStringHrValue but writes the dictionary element id.
        /// </summary>
        private bool SetDictHrValue(IHRComponent hrComponent, int index, int attrId, int value)
        {
            if (!hrComponent.GetValue(out IHRValue val, index, attrId))
            {
                return false;
            }

            if (this.periodMgr.IsAccountedForHrData(this.empId, hrComponent.GetId(), val.BeginDate, val.EndDate))
            {
                return true;
            }

            val.Id_elmentu = value;
            if (!hrComponent.SetValue(val, index, attrId))
            {
                return false;
            }

            hrComponent.DoInitValues(index, attrId);

            return true;
        }

        /// <summary>
        /// Works like SetStringHrValue but writes the date; a null date is written as null.
        /// </summary>
        private bool SetDateTimeValue(IHRComponent hrComponent, int index, int attrId, DateTime? value)
        {
            if (!hrComponent.GetValue(out IHRValue val, index, attrId))
            {
                return false;
            }

            if (this.periodMgr.IsAccountedForHrData(this.empId, hrComponent.GetId(), val.BeginDate, val.EndDate))
            {
                return true;
            }

            val.date = value;
            if (!hrComponent.SetValue(val, index, attrId))
            {
                return false;
            }

            hrComponent.DoInitValues(index, attrId);

            return true;
        }

        private bool GetHrValue(IHRComponent hrComponent, int index, int attrId, out IHRValue hrValue)
        {
            hrValue = null;
            if (!hrComponent.GetValue(out hrValue, index, attrId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resolves each conflicting id to its event, drops ids that no longer resolve, and wraps
        /// each event with its absence name and dates. Both dates of a resolved event must be
        /// present, since .Value is read.
        /// </summary>
        private ConflictData[] ToConflictedData(List<int> conflictedIds)
        {
            return (conflictedIds ?? new List<int>())
                                    .Select(GetEventById)
                                    .Where(x => x != null)
                                    .Select(x => ViewModelSource.Create(() => new ConflictData(
                                        GetAbsenceName(x.IdDef),
                                        x.DataOd.Value,
                                        x.DataDo.Value)))
                                    .ToArray() ;
        }

        private string GetAbsenceName(long defId) => this.eventsModel.GetAbsenceName(defId);

        private IEventInstance GetEventById(int eventId)
        {
            if (!this.eventsModel.GetEventById(eventId, out IEventInstance instance))
            {
                return null;
            }

            return instance;
        }

        #endregion

        #region fields    

        /// <summary>
        /// Holds the values from SetData in normalised string form, keyed by field. Clear empties
        /// it.
        /// </summary>
        private Dictionary<SickLeaveData, string> dictionaryData = new Dictionary<SickLeaveData, string>();

        /// <summary>
        /// Fixed definition ids used to sort loaded instances into parts; every other definition
        /// counts as sick leave.
        /// </summary>
        private readonly int hospitalStayEventId = AbsenceMappings.EventsIds["Pobyt w szpitalu"];

        private readonly int memberCareEventId = AbsenceMappings.EventsIds["Opieka nad chorym członkiem rodziny"];

        /// <summary>
        /// Summary-table column settings keyed by attribute id. IsColEnabled and
        /// IsVisibleInShortVersion differ per column, and only some entries set a width or the
        /// money flag.
        /// </summary>
        private Dictionary<int, SummaryColDisplayConfig> summaryAttrs = new Dictionary<int, SummaryColDisplayConfig>()
        {
            {
                14308, new SummaryColDisplayConfig
                {
                    IsColEnabled = false,
                    IsVisibleInShortVersion = true,
                    StrColName = "Kod choroby",
                    InitialWidth = 70
                }
            },
            {
                14305, new SummaryColDisplayConfig
                {
                    IsColEnabled = false,
                    IsVisibleInShortVersion = true,
                    StrColName = "Tytuł zasiłku"
                }
            },
            {
                14304, new SummaryColDisplayConfig
                {
                    IsColEnabled = true,
                    IsVisibleInShortVersion = true,
                    StrColName = "Procent zasiłku",
                    IsMoneyIfDoubleValue = false
                }
            },
            {
                14300, new SummaryColDisplayConfig
                {
                    IsColEnabled = true,
                    IsVisibleInShortVersion = true,
                    StrColName = "Liczba dni zasiłku",
                    IsMoneyIfDoubleValue = false
                }
            },
            {
                14327, new SummaryColDisplayConfig
                {
                    IsColEnabled = true,
                    IsVisibleInShortVersion = true,
                    StrColName = "Finansowane prez zakład",
                    InitialWidth = 80
                }
            },
            {
                14309, new SummaryColDisplayConfig
                {
                    IsColEnabled = true,
                    IsVisibleInShortVersion = true,
                    StrColName = "Kod RSA"
                }
            },
            {
                15004, new SummaryColDisplayConfig
                {
                    IsColEnabled = true,
                    IsVisibleInShortVersion = false,
                    StrColName = "(UP) Podstawa za dzień"
                }
            },
            {
                15003, new SummaryColDisplayConfig
                {
                    IsColEnabled = true,
                    IsVisibleInShortVersion = false,
                    StrColName = "(UCP) Podstawa za dzień"
                }
            },
            {
                14303, new SummaryColDisplayConfig
                {
                    IsColEnabled = true,
                    IsVisibleInShortVersion = false,
                    StrColName = "Podstawa za dzień"
                }
            },
            {
                14306, new SummaryColDisplayConfig
                {
                    IsColEnabled = true,
                    IsVisibleInShortVersion = false,
                    StrColName = "Stawka za dzień zwolnienia"
                }
            },
            {
                14307, new SummaryColDisplayConfig
                {
                    IsColEnabled = true,
                    IsVisibleInShortVersion = false,
                    StrColName = "Kwota brutto zasiłku"
                }
            },
            {
                14333, new SummaryColDisplayConfig
                {
                    IsColEnabled = true,
                    IsVisibleInShortVersion = false,
                    StrColName = "Potrącenie wynagrodzenia za zasiłek",
                    InitialWidth = 100
                }
            },
            {
                14323, new SummaryColDisplayConfig
                {
                    IsColEnabled = true,
                    IsVisibleInShortVersion = false,
                    StrColName = "Wynagrodzenie/przychód za"
                }
            },
            {
                14324, new SummaryColDisplayConfig
                {
                    IsColEnabled = true,
                    IsVisibleInShortVersion = false,
                    StrColName = "Wynagrodzenie/przychód przeciętne",
                    InitialWidth = 100
                }
            }
        };

        /// <summary>
        /// Maps each of the three definitions that need it to the action that ConfirmEvent runs
        /// after execution.
        /// </summary>
        private Dictionary<int, long> actionDictionary = new Dictionary<int, long>()
        {
            { AbsenceMappings.EventsIds["Choroba zawodowa"], 28490 },
            { AbsenceMappings.EventsIds["Wypadek przy pracy"], 28491 },
            { AbsenceMappings.EventsIds["Wypadek w drodze do/z pracy"], 28492 }
        };

        /// <summary>
        /// Error codes that are reported as warnings instead of blocking, both in CanChangeEvent
        /// and in the lists passed to UpdateEventsList.
        /// </summary>
        private List<EventErrorCode> errorsAsWarnings = new List<EventErrorCode>()
        {
            EventErrorCode.ERROR_IEV_RES_LIMIT_W
        };

        private List<long> componentsForAllChecks = new List<long>() { 14771 };        

        private readonly IEventsModel eventsModel;
        private readonly Func<int, IHrDataStorage> storageFactory;
        private readonly IKipDictionaryStorage dictionaryStorage;
        private readonly IHRMgr hrMgr;
        private readonly IAbsenceStatesRepo absenceStatesRepo;
        private readonly IEmployeeMgr empMgr;
        private readonly IPeriodMgr periodMgr;
        private readonly IReportMgr reportMgr;
        private readonly IEzlaRepository ezlaRepository;

        /// <summary>
        /// Zero until ChangeEmp is called; most operations refuse to run while it is below 1.
        /// </summary>
        private int empId;
        /// <summary>
        /// Zero until ChangeSickLeave is called, so the sick-leave part counts as unplanned until
        /// then.
        /// </summary>
        private int sickLeaveEventId;
        /// <summary>
        /// Explicitly selected instance id; when null, InstanceId falls back to the first loaded
        /// part.
        /// </summary>
        private int? instId;

        /// <summary>
        /// Set by SetInstances and replaced by the update callbacks and by ConfirmEvent. Null means
        /// the part does not exist.
        /// </summary>
        private IEventInstance hospitalStayInstance, sickLeaveInstance, memberCareInstance;

        /// <summary>
        /// Planned ranges set by SetHospitalStayAndSickLeaveDates and compared against the loaded
        /// instances by HasDatesChanged.
        /// </summary>
        private DateTime? hospitalStayDateFrom, hospitalStayDateTo, sickLeaveDateFrom, sickLeaveDateTo, memberCareDateFrom, memberCareDateTo;

        #endregion
    }
}
