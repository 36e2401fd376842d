/*
 * Keeps the working state for registering one employee's absences: the chosen absence name, the
 * reason, the downtime payment and a local list of event instances that were loaded or saved.
 * Checks, saves, updates, execution and removal go to the events model. Yearly values are read
 * from per-employee HR storage made by the storage factory, and extra values for each event are
 * kept in the state repo. ChangeEmp and ChangeAbsence must run first, because the check, save and
 * confirm methods give up while Employee or AbsenceName is null. Closed events take their reason
 * and downtime payment from HR data, and open ones take them from the state repo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Tools.CenTrace;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models
{
    /// <summary>
    /// State lasts across calls until ClearAbsences resets it, so one instance serves one
    /// registration session at a time.
    /// </summary>
    public class AbsenceModel : IAbsenceModel
    {
        private readonly IEventsModel eventsModel;
        private readonly IAbsenceStatesRepo absenceStatesRepo;
        private readonly Func<int, IHrDataStorage> storageFactory;
        private readonly IEmployeeMgr empMgr;
        private readonly IPeriodMgr periodMgr;
        private readonly IWorkMgr workMgr;
        /// <summary>
        /// Not readonly because GetEmployeeWorkHours passes it by ref to workMgr.GetWork, which may
        /// replace it.
        /// </summary>
        private IInfoPlanPracy infoPlan;        
        public IEmplData Employee { get; private set; }   
        public string AbsenceName { get; protected set; }
        public string AbsenceReason { get; private set; }

        /// <summary>
        /// Set through ChangePaymentForDowntime or loaded in AddSavedAbsece, and written to the
        /// state repo by SavePaymentForDowntime.
        /// </summary>
        public double PaymentForDowntime { get; private set; }
        /// <summary>
        /// Filled by ChangeEmp and left at 0 when HR data has no value. GetNumberOfWorkDays divides
        /// by it.
        /// </summary>
        public double DailyHoursNorm { get; private set; }
        /// <summary>
        /// Set only by ReadAbsenceReasonFromHrData and cleared only by ClearAbsences.
        /// </summary>
        public string AbsenceReasonWarning { get; private set; }

        /// <summary>
        /// Absences in this list are counted in inclusive calendar days rather than work days in
        /// GetNumberOfWorkDays.
        /// </summary>
        public List<string> calendarDayAbsences { get; private set; } = new List<string>
            {"Urlop bezpłatny", "Nieobecność całodzienna nieusprawiedliwiona", "Nieobecność całodzienna usprawiedliwiona płatna", "Nieobecność całodzienna usprawiedliwiona niepłatna"};
        /// <summary>
        /// Local cache of events keyed by IdInst. Updates, confirmations, constraints and
        /// GetAbsences look events up here.
        /// </summary>
        private readonly List<IEventInstance> instances = new List<IEventInstance>();
        /// <summary>
        /// Written to the state repo for "Urlop okolicznościowy" events by
        /// SaveAbsenceReasonIfSepcialLeave.
        /// </summary>
        private int absenceReasonId = 0;

        #region Constructor

        public AbsenceModel(IEventsModel eventsModel, IAbsenceStatesRepo absenceStatesRepo,
            Func<int, IHrDataStorage> storageFactory,
            IEmployeeMgr empMgr, IPeriodMgr periodMgr, IWorkMgr workMgr, IInfoPlanPracy infoPlan)
        {
            this.eventsModel = eventsModel;
            this.storageFactory = storageFactory;
            this.absenceStatesRepo = absenceStatesRepo;
            this.empMgr = empMgr;
            this.periodMgr = periodMgr;
            this.workMgr = workMgr;
            this.infoPlan = infoPlan;
        }
        #endregion

        /// <summary>
        /// A name that is not a key of AbsenceMappings.EventsIds becomes null, which blocks saving
        /// until a valid name is chosen.
        /// </summary>
        public virtual void ChangeAbsence(string absenceName)
        {
            AbsenceName = string.IsNullOrEmpty(absenceName) ||!AbsenceMappings.EventsIds.ContainsKey(absenceName) ? null : absenceName;
        }

        /// <summary>
        /// Only the id is persisted. The text is kept for display.
        /// </summary>
        public void ChangeAbsenceReason(string reason, int reasonId)
        {
            AbsenceReason = reason;
            this.absenceReasonId = reasonId;
        }

        /// <summary>
        /// A non-positive id clears Employee. DailyHoursNorm is then left as it was.
        /// </summary>
        public void ChangeEmp(int empId)
        {
            Employee = empId > 0 ? empMgr.GetEmployeeById(empId) : null;
            if (Employee != null)
                DailyHoursNorm = storageFactory(Employee.id).ReadComponent(14516, new DateRange(new DateTime(DateTime.Now.Year, 1, 1), new DateTime(DateTime.Now.Year, 12, 31))).LastOrDefault()?.GetAttrOrNull(14516)?.DoubleValue ?? 0;
        }

        /// <summary>
        /// Reads the last row of component 14211 for the current calendar year. Each missing
        /// attribute counts as 0.
        /// </summary>
        public VacationBalanceData ReadVacationBalance()
        {
            if (Employee == null) return new VacationBalanceData(0,0,0,0);

            var yearRange = new DateRange(new DateTime(DateTime.Now.Year, 1, 1), new DateTime(DateTime.Now.Year, 12, 31));
            var vacationComponentValue = storageFactory(Employee.id).ReadComponent(14211, yearRange).LastOrDefault();
            var vacationsAvailable = vacationComponentValue?.GetAttrOrNull(14206)?.DoubleValue ?? 0;
            var vacationsUsedThisYear = vacationComponentValue?.GetAttrOrNull(14290)?.DoubleValue ?? 0;
            var limit = vacationComponentValue?.GetAttrOrNull(14205)?.DoubleValue ?? 0;
            var limitBase = vacationComponentValue?.GetAttrOrNull(15429)?.DoubleValue ?? 0;
            // Attribute 15429 minus attribute 14214, clamped at 0 below. For example, 4 minus 5
            // gives -1, which is returned as 0.
            var limitDays = limitBase - (vacationComponentValue?.GetAttrOrNull(14214)?.DoubleValue ?? 0);
            
            return new VacationBalanceData(vacationsAvailable, vacationsUsedThisYear, limitDays < 0 ? 0 : limitDays, limit);
        }

        /// <summary>
        /// Without an employee every figure is 0. Work days come from the events model using the
        /// date parts only.
        /// </summary>
        public VacationDuration GetNumberOfWorkDays(DateTime startDate, DateTime endDate, bool isHourly)
        {
            if (Employee == null) return new VacationDuration(0, 0, 0, 0);
            var daysToTake = eventsModel.GetNumberOfWorkDays(Employee.id, startDate.Date, endDate.Date);
            //Godziny wykorzystane
            if (isHourly)
            {
                // The hourly branch uses the raw span: 08:00 to 12:00 gives 4 hours, and with a
                // norm of 8 that is 0.5 days.
                var timeSpan = endDate - startDate;
                var hoursUntilidzenia = 0;
                var hoursInWorkDays = timeSpan.TotalHours;
                var hoursToTake = hoursInWorkDays / DailyHoursNorm;
                return new VacationDuration(timeSpan.TotalHours, hoursUntilidzenia, daysToTake, hoursToTake);
            }
            else
            {
                var hours = eventsModel.GetWorkHours(Employee.id, startDate, endDate);

                // Inclusive calendar days: 1 to 5 March gives 5.
                var totalDays = endDate.Subtract(startDate).Days + 1;
                // When the scheduled hours differ from days times norm by more than 0.01, the
                // hours are converted into days. With 3 days and a norm of 8, 20 hours gives 2.5
                // days and 24 hours stays 3.
                var currentDays = Math.Abs(hours - daysToTake * DailyHoursNorm) > 0.01 ? hours / DailyHoursNorm : daysToTake;
                var businessType = calendarDayAbsences.Contains(AbsenceName) ? totalDays : daysToTake;
                // Only "Urlop wypoczynkowy" keeps the hour-based count. Every other absence uses
                // the calendar-day or work-day count chosen above.
                currentDays = AbsenceName == "Urlop wypoczynkowy" ? currentDays : businessType;
                return new VacationDuration(hours,businessType, daysToTake, currentDays);
            }
        }

        /// <summary>
        /// A positive absenceId means an existing cached event is being edited. Otherwise a new
        /// event is checked for the current employee and definition.
        /// </summary>
        public bool CheckIfAbsenceCanBeSaved(DateTime startDate, DateTime endDate, out string message, out AbsenceRegistrationEnums.EventErrorCode errorCode, out ConflictData[] conflictedAbsences,bool IsHourly, int absenceId)
        {
            message = null;
            string identyfikatorParametru = null;
            // This default code and an empty conflict list are what the early return gives back.
            errorCode= AbsenceRegistrationEnums.EventErrorCode.ERROR_IEV_UNKNOWNDEF;
            conflictedAbsences = new ConflictData[] {};
            var conflictedIds = new List<int>();
            if (Employee == null || AbsenceName == null) return false;

            var result = false;
            if (absenceId > 0)
            {
               // First throws when the id is not in the cache, so the event must have been loaded
               // or saved through this model.
               var instanceToUpdate = instances.First(x => x.IdInst == absenceId);
               result = IsHourly ? 
                   eventsModel.CanUpdateHourlyEvent(instanceToUpdate, startDate, endDate, out message, out identyfikatorParametru, out errorCode, out conflictedIds, null) :
                   eventsModel.CanUpdateEvent(instanceToUpdate, startDate, endDate, out message, out identyfikatorParametru, out errorCode, out conflictedIds, null,null);
            }
            else
            {
                // GetEvenDeftId maps "Urlop wypoczynkowy" to its hourly definition when IsHourly
                // is set.
                result = IsHourly ? eventsModel.CanAddHourlyEvent(Employee.id, GetEvenDeftId(IsHourly), startDate, endDate, out message, out identyfikatorParametru, out errorCode, out conflictedIds, null) :
                                    eventsModel.CanAddEvent(Employee.id, GetEvenDeftId(IsHourly), startDate, endDate, out message, out identyfikatorParametru, out errorCode, out conflictedIds, null);
            }

            // Conflict ids are turned into display rows. Ids whose event can no longer be loaded
            // are dropped.
            conflictedAbsences = ToConflictedData(conflictedIds);
                
            return result;
        }        

        /// <summary>
        /// Returns the saved event's id, or 0 when there is no employee or absence name, or when
        /// saving fails.
        /// </summary>
        public int SaveAbsence(DateTime startDate, DateTime endDate,bool IsHourly, int absenceId)
        {
            if (Employee == null || AbsenceName == null) return 0;
            var instance = AddOrUpdateAbsence(startDate, endDate, IsHourly, absenceId);
            if (instance == null) return 0;

            // Any cached entry with the same id is replaced, so an update does not leave a
            // duplicate.
            instances.RemoveAll(x => x.IdInst == instance.IdInst);
            instances.Add(instance);
            // The reason and the payment are stored after every save, each only for its matching
            // definition.
            SaveAbsenceReasonIfSepcialLeave(instance);
            SavePaymentForDowntime(instance);
            return (int)instance.IdInst;
        }


        
        public bool RemoveAbsence(int absenceId)
        {
            // Ids below 1 are rejected without calling the events model. The cache is cleared only
            // after a successful removal.
            if (absenceId < 1 || !eventsModel.RemoveEvent(absenceId)) return false;

            instances.RemoveAll(x => x.IdInst == absenceId);
            return true;
        }


        /// <summary>
        /// The reason and the payment are written before execution, so they stay stored even if
        /// ExecuteEvent fails. An id that is not cached returns false.
        /// </summary>
        public bool ConfirmAbsence(int absenceId)
        {
            if (Employee == null || AbsenceName == null) return false;

            var instance = instances.FirstOrDefault(x => x.IdInst == absenceId);

            SaveAbsenceReasonIfSepcialLeave(instance);
            SavePaymentForDowntime(instance);
            return instance != null && eventsModel.ExecuteEvent(instance);
        }

        public AbsenceData[] GetAbsences()
        {
            // Every row is labelled with the current AbsenceName, not the name of each event's own
            // definition. Rows are sorted by start.
            return instances.Select(x => new AbsenceData((int)x.IdInst, x.IsClosed, new DateRange(x.DataOd.Value, x.DataDo.Value), AbsenceName)).OrderBy(ag => ag.Range.Begin).ToArray();
        }

        /// <summary>
        /// For "Urlop okolicznościowy" the reason id is restored, and the reason text is looked up
        /// among absenceReasons. The text is null when nothing matches.
        /// </summary>
        public void AddSavedAbsece(int instanceId, IEnumerable<DictionaryElement> absenceReasons)
        {
            var instance = AddSavedAbsece(instanceId);
            if (instance == null) return;

            if (instance.IdDef == AbsenceMappings.EventsIds["Urlop okolicznościowy"])
            {
                absenceReasonId = instance.IsClosed ? ReadAbsenceReasonFromHrData(instance.DataOd.Value, instance.DataDo.Value) : ReadAbsenceReasonFromStateRepo(instance.IdInst);
                this.AbsenceReason = absenceReasons.FirstOrDefault(x => x.ValueId == absenceReasonId)?.Value;
            }
        }

        public IEventInstance AddSavedAbsece(int instanceId)
        {
            // AddAbsence already adds the instance to the list. Entries with the same id are
            // removed before it is added again, so a loaded event appears once.
            var instance = AddAbsence(instanceId);
            if (instance != null)
            {
                // Switching to the event's employee also reloads DailyHoursNorm.
                this.ChangeEmp((int)instance.IdPracownika);
                // The hourly vacation name is folded into "Urlop wypoczynkowy". The hourly flag
                // then decides which definition GetEvenDeftId returns.
                this.AbsenceName = GetAbsenceName(instance.IdDef, true);
                instances.RemoveAll(x => x.IdInst == instance.IdInst);
                instances.Add(instance);

                // The payment is loaded for either downtime definition.
                if (instance.IdDef == AbsenceMappings.EventsIds["Przestój w pracy"] || instance.IdDef == AbsenceMappings.EventsIds["Przestój w pracy dla wynagrodzeń akordowych i prowizji"])
                {
                    PaymentForDowntime = instance.IsClosed 
                        ? ReadPaymentForDowntimeFromHrData(instance.DataOd.Value, instance.DataDo.Value) 
                        : ReadPaymentForDowntimeFromStateRepo(instance.IdInst);
                }
            }

            return instance;
        }       

        /// <summary>
        /// DailyHoursNorm is not reset here. The next ChangeEmp replaces it.
        /// </summary>
        public void ClearAbsences()
        {
            instances.Clear();
            Employee = null;
            AbsenceName = null;
            AbsenceReason = null;
            AbsenceReasonWarning = null;
            absenceReasonId = 0;
            PaymentForDowntime = 0;
        }

        public DateConstraints GetDateConstraints(int instanceId)
        {
            // An unknown id gives an empty array, and a missing employee is passed as 0.
            var currentInstance = instances.Where(x => x.IdInst == instanceId);
            return eventsModel.GetDatesConstraints(currentInstance.ToArray(), Employee?.id ?? 0);
        }

        public bool IsDayEnabled(DateTime date)
        {
            return eventsModel.IsDayEnabled(date, Employee?.id ?? 0);
        }

        public bool HasPermissionToExecuteEvent()
        {
            return eventsModel.HasPermissionToExecuteEvents();
        }

        #region private methods 

        /// <summary>
        /// The first row of component 13992 in the range decides the reason. If any later row has a
        /// different attribute 16118, the warning is set and the first value is still returned.
        /// With no rows the result is 0.
        /// </summary>
        private int ReadAbsenceReasonFromHrData(DateTime from, DateTime to)
        {
            var val = storageFactory(Employee.id).ReadComponent(13992, new DateRange(@from.Date, to.Date));
            var reasonId = val.FirstOrDefault()?.GetAttrOrNull(16118)?.ElementId ?? 0;
            if (val.Skip(1).Any(x => x.GetAttrOrNull(16118)?.ElementId != reasonId))
            {
                AbsenceReasonWarning = "Przyczyna nieobecności nie jest spójna w danych kadrowych (rozliczenie urlopu)";
            }

            return reasonId;
        }

        private int ReadAbsenceReasonFromStateRepo(long instanceId)
        {
            // A missing or unparsable stored value leaves 0.
            int.TryParse(absenceStatesRepo.ReadRelatedHrDataOrNull((int)instanceId, 13992, 16118)?.Value, out var reasonId);
            return reasonId;
        }
        private IEventInstance AddAbsence(int instanceId)
        {
            // Only events whose definition id is one of the AbsenceMappings.EventsIds values are
            // cached. Others return null.
            if (eventsModel.GetEventById(instanceId, out var instance))
            {
                if (AbsenceMappings.EventsIds.ContainsValue((int)instance.IdDef))
                {
                    if (instance.Flagi1 == 41478)// Czy zdarzenie rozlicza czas liczony godzinowo
                    {
                        // Hourly events combine the date with the stored hour and minute. For
                        // example, GodzinaOd 8 and MinutaOd 30 give 08:30 on that day.
                        instance.DataOd = new DateTime(instance.DataOd.Value.Year, instance.DataOd.Value.Month, instance.DataOd.Value.Day).AddHours(instance.GodzinaOd).AddMinutes(instance.MinutaOd);
                        instance.DataDo = new DateTime(instance.DataDo.Value.Year, instance.DataDo.Value.Month, instance.DataDo.Value.Day).AddHours(instance.GodzinaDo).AddMinutes(instance.MinutaDo);
                    }
                    else
                    {
                        // Other events keep only the date, so GetAbsences shows whole days.
                        instance.DataOd = new DateTime(instance.DataOd.Value.Year, instance.DataOd.Value.Month, instance.DataOd.Value.Day);
                    instance.DataDo = new DateTime(instance.DataDo.Value.Year, instance.DataDo.Value.Month, instance.DataDo.Value.Day);
                }
                
                    instances.Add(instance);
                    return instance;
                }
            }

            return null;
        }
        /// <summary>
        /// With replaceHourlyVacation off, conflict rows show the hourly name as it is.
        /// </summary>
        private string GetAbsenceName(long defId, bool replaceHourlyVacation)
        {
            var result = eventsModel.GetAbsenceName(defId);
            if (replaceHourlyVacation && result == "Urlop wypoczynkowy godzinowy")
            {
                result = "Urlop wypoczynkowy";
            }
            return result;
        }

        private IEventInstance GetEventById(int eventId)
        {
            if (!eventsModel.GetEventById(eventId, out var instance)) return null;
            return instance;
        }

        private ConflictData[] ToConflictedData(List<int> conflictedIds)
        {
            // A null list counts as empty. Each row is built through ViewModelSource.Create, so it
            // is a DevExpress POCO view model.
            return (conflictedIds ?? new List<int>()).Select(GetEventById).Where(x => x != null).Select(x => ViewModelSource.Create<ConflictData>(() =>
                new ConflictData(GetAbsenceName(x.IdDef, false), x.DataOd.Value, x.DataDo.Value))).ToArray();
        }

        private IEventInstance AddOrUpdateAbsence(DateTime startDate, DateTime endDate, bool IsHourly, int absenceId)
        {
            // The same parameter list is passed to every save and update call.
            List<int> parametersToUpdate = new List<int>() {20, 7};
            if (absenceId > 0)
            {
                // First throws when the id is not cached, as in CheckIfAbsenceCanBeSaved.
                var IEventInstanceToUpdate = instances.First(x => x.IdInst == absenceId);
                if (IsHourly ? eventsModel.UpdateHourlyEvent(IEventInstanceToUpdate, startDate, endDate, parametersToUpdate) :
                                eventsModel.UpdateEvent(IEventInstanceToUpdate, startDate, endDate, parametersToUpdate))
                {
                    // The local dates change only when the update succeeds. A failed update
                    // returns null.
                    IEventInstanceToUpdate.DataOd = startDate;
                    IEventInstanceToUpdate.DataDo = endDate;
                    return IEventInstanceToUpdate;
                }
                return null;
            }
            var instance = IsHourly ? 
                eventsModel.SaveHourlyEvent(Employee.id, GetEvenDeftId(IsHourly), startDate, endDate, parametersToUpdate) :
                eventsModel.SaveEvent(Employee.id, GetEvenDeftId(IsHourly), startDate, endDate, parametersToUpdate);
            if (instance != null)
            {
                // The cached dates are set to the requested values, time included, and AddAbsence
                // does not normalise them.
                instance.DataOd = startDate;
                instance.DataDo = endDate;
            }
            return instance;
        }

        private void SaveAbsenceReasonIfSepcialLeave(IEventInstance instance)
        {
            if (instance != null && instance.IdDef == AbsenceMappings.EventsIds["Urlop okolicznościowy"])
                absenceStatesRepo.SaveRelatedHrData((int)instance.IdInst, 13992, 16118, absenceReasonId);
        }

        /// <summary>
        /// Returns 0 when no absence name is set. An unmapped name would make the indexer throw,
        /// but ChangeAbsence lets only mapped names through.
        /// </summary>
        protected virtual int GetEvenDeftId(bool isHourly)
        {
            if (AbsenceName == null) return 0;

            var eventName = AbsenceName == "Urlop wypoczynkowy" && isHourly ?
                "Urlop wypoczynkowy godzinowy" : AbsenceName;

            return AbsenceMappings.EventsIds[eventName];
        }

        /// <summary>
        /// Godziny pracy, lub null w przypadku braku grafiku 
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public DateRange GetEmployeeWorkHours(DateTime date)
        {
            // The schedule must be loaded before GetWork fills infoPlan. A non-null Nazwa counts
            // as a planned shift, and its hours are placed on the given date.
            workMgr.LoadSchedule(Employee.id, date);
            workMgr.GetWork( ref infoPlan, 1 );
            if (infoPlan?.Nazwa != null)
            {
                var from = new DateTime(date.Year, date.Month, date.Day, infoPlan?.GodzinaOd ?? 0, infoPlan?.MinutaOd ?? 0, 0);
                var to = new DateTime(date.Year, date.Month, date.Day, infoPlan?.GodzinaDo ?? 0, infoPlan?.MinutaDo ?? 0, 0);
                return new DateRange(from, to);
            }

            return null;
        }

        public double ReadPaymentForDowntimeFromStateRepo(long instanceId)
        {
            // The value is read back as a string. A missing or unparsable value gives 0.
            double.TryParse(absenceStatesRepo.ReadRelatedHrDataOrNull((int)instanceId, 13126, 13126)?.Value, out var value);
            return value;
        }

        /// <summary>
        /// The new value is stored only on the next SaveAbsence or ConfirmAbsence.
        /// </summary>
        public void ChangePaymentForDowntime(double payment)
        {
            PaymentForDowntime = payment;
        }

        private void SavePaymentForDowntime(IEventInstance instance)
        {
            // Only the piecework and commission downtime definition is stored, and it is written
            // with the current culture's number format that TryParse reads back.
            if(instance != null && instance.IdDef == AbsenceMappings.EventsIds["Przestój w pracy dla wynagrodzeń akordowych i prowizji"])
                absenceStatesRepo.SaveRelatedHrData((int)instance.IdInst, 13126, 13126, PaymentForDowntime.ToString());
        }

        private double ReadPaymentForDowntimeFromHrData(DateTime from, DateTime to)
        {
            // Only the first row of component 13126 in the range counts. With no row the payment
            // is 0.
            var val = storageFactory(Employee.id).ReadComponent(13126, new DateRange(@from.Date, to.Date));
            return val.FirstOrDefault()?.GetAttrOrNull(13126)?.DoubleValue ?? 0;
        }

        #endregion

    }
}
