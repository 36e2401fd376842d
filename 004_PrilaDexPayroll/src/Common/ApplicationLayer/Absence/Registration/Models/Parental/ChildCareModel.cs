/*
 * Manages one child-care absence event for one employee. It checks whether a period can be saved,
 * creates or updates the event through the injected events model, confirms or removes it, and
 * reads and writes the related HR data records. The event being edited is kept in baseInstance,
 * which GetDateFromEvent loads or SaveEvents creates, and most methods act on it. A snapshot of
 * the last checked definition id and dates is kept with a validity flag and conflict ids, so
 * CanSaveEvents can repeat its answer for the same input and IsEditAndChange can detect edits. HR
 * data is reached through a storage factory that ChangeEmp builds; the constructor calls
 * ChangeEmp.
 */
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using static PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.AbsenceRegistrationEnums;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Parental
{
    public class ChildCareModel
    {
        /// <summary>
        /// Employee the model works for. Clear sets it to 0, and then SaveEvents, RemoveEvents,
        /// ConfirmEvents, CanSaveEvents, CheckIfValidChildExists and ReadAbsenceDurationType all
        /// return false until ChangeEmp sets it again.
        /// </summary>
        private int idEmployee;
        /// <summary>
        /// The single event this model edits; null until GetDateFromEvent loads one or SaveEvents
        /// creates one. ConfirmEvent replaces it with a freshly read instance.
        /// </summary>
        private IEventInstance baseInstance;
        private readonly IAbsenceStatesRepo absenceStatesRepo;
        /// <summary>
        /// Builds a new HR data storage for an employee id on each call; ChangeEmp assigns it, so
        /// ChangeEmp must run before any HR read or write.
        /// </summary>
        private Func<int, IHrDataStorage> storageFactory;
        private IKipDictionaryStorage dictStorage;
        /// <summary>
        /// Re-entrancy guard for CanSaveEvents: while it is true, a nested call returns false
        /// without checking. Every path that sets it to true resets it before returning.
        /// </summary>
        private bool isStillChecking;
        /// <summary>
        /// Definition id, begin and end of the last checked period, or of the event loaded by
        /// GetDateFromEvent. CanSaveEvents reuses its result when a new request matches these
        /// values, and IsEditAndChange compares the loaded event with them.
        /// </summary>
        private Tuple<int, DateTime, DateTime> baseInstanceTupleLastCheck;
        /// <summary>
        /// Result of the last check that was actually run, returned again when CanSaveEvents reuses
        /// a cached result.
        /// </summary>
        private bool isBaseInstanceValid;
        /// <summary>
        /// Set by GetDateFromEvent and cleared only by Clear; outside edit mode IsEditAndChange
        /// always returns true.
        /// </summary>
        private bool isEditMode;
        /// <summary>
        /// Conflicting event ids from the last check. When it is null, CanSaveEvents cannot reuse a
        /// cached result and asks the events model again.
        /// </summary>
        private List<int> conflictedBaseEventIds;
        private readonly IEventsModel eventsModel;

        /// <summary>
        /// True only after the event has been closed, for example once ConfirmEvents has replaced
        /// baseInstance with the executed instance read back from the events model.
        /// </summary>
        public bool HasEventsConfirmed
        {
            get
            {
                return baseInstance != null && baseInstance.IsClosed;
            }
        }


        public ChildCareModel(int empId, IUnityContainer container, IEventsModel eventsModel, IKipDictionaryStorage dictStorage, IAbsenceStatesRepo absenceStatesRepo)
        {
            this.eventsModel = eventsModel;
            this.dictStorage = dictStorage;
            this.absenceStatesRepo = absenceStatesRepo;
            ChangeEmp(empId, container);
        }

        private IEventInstance GetEventById(int eventId)
        {
            return eventsModel.GetEventById(eventId, out var result) ? result : null;
        }

        private string GetAbsenceName(long defId)
        {
            return eventsModel.GetAbsenceName(defId);
        }

        private ConflictData[] ToConflictedData(List<int> conflictedIds)
        {
            // A null list gives an empty array. Ids the events model cannot find are dropped, and
            // each remaining event becomes a DevExpress POCO view model built through
            // ViewModelSource.Create, holding the absence name and the event's start and end
            // dates. Both dates must have values, because .Value throws InvalidOperationException
            // when one is missing.
            return Enumerable.ToArray(Enumerable.Select(Enumerable.Where(Enumerable.Select(conflictedIds ?? new List<int>(), GetEventById), (IEventInstance x) => x != null), (Func<IEventInstance, ConflictData>)((IEventInstance x) => ViewModelSource.Create(() => new ConflictData(GetAbsenceName(x.IdDef), x.DataOd.Value, x.DataDo.Value)))));
        }

        public void ChangeEmp(int empId, IUnityContainer container)
        {
            idEmployee = empId;
            SageMessageBoxServiceBase msgService = new SageMessageBoxServiceBase();
            // The container and the message service are captured by the lambda, so each later
            // storage resolves IHRMgr from this container and shows its error texts through this
            // service.
            storageFactory = (int idEmployee) => new HrDataStorage(idEmployee, () => container.Resolve<IHRMgr>(), delegate (string x)
            {
                msgService.ShowError(x);
            });
            // The snapshot and the validity flag belong to the previous employee, so they are
            // reset here; baseInstance and isEditMode stay as they are.
            baseInstanceTupleLastCheck = null;
            isBaseInstanceValid = false;
        }

        public bool HasEvent()
        {
            return baseInstance != null;
        }

        /// <summary>
        /// Outside edit mode this returns true. In edit mode it returns true when the event's
        /// definition id or dates differ from the snapshot, or when toConfirmed is set and the
        /// event is not yet closed.
        /// </summary>
        public bool IsEditAndChange(bool toConfirmed)
        {
            if (!isEditMode)
            {
                return true;
            }

            bool isUnchanged = true;
            if (baseInstance != null)
            {
                // When there is no snapshot, item is null: neither branch below runs and the event
                // counts as unchanged.
                long? item = baseInstanceTupleLastCheck?.Item1;
                if (baseInstance.IdDef == item & item.HasValue)
                {
                    DateTime? dataOd = baseInstance.DataOd;
                    DateTime? item2 = baseInstanceTupleLastCheck?.Item2;
                    // The two nullable dates match when both are null, or when both have values
                    // and the values are equal.
                    if ((dataOd.HasValue == item2.HasValue) ? (!dataOd.HasValue || dataOd.GetValueOrDefault() == item2.GetValueOrDefault()) : false)
                    {
                        DateTime? dataDo = baseInstance.DataDo;
                        DateTime? item3 = baseInstanceTupleLastCheck?.Item3;
                        isUnchanged = (dataDo.HasValue == item3.HasValue) ? (!dataDo.HasValue || dataDo.GetValueOrDefault() == item3.GetValueOrDefault()) : false;
                    }
                    else
                    {
                        isUnchanged = false;
                    }
                }
                else if (item.HasValue)
                {
                    isUnchanged = false;
                }
            }

            // Example: an unchanged, unclosed event gives false when toConfirmed is false and true
            // when toConfirmed is true, so confirming alone still counts as a change.
            return !isUnchanged || (toConfirmed && baseInstance?.IsClosed != true);
        }

        /// <summary>
        /// Returns at most one id, and only when the event has a positive instance id, for example
        /// after it has been saved.
        /// </summary>
        public int[] GetEventIds()
        {
            if (baseInstance?.IdInst > 0)
            {
                return new int[] { (int)baseInstance.IdInst };
            }

            return Array.Empty<int>();
        }

        /// <summary>
        /// Returns true when an HR limit value is present and is smaller than the extra time
        /// requested beyond what the loaded event already covers. Missing values and requests that
        /// are not larger give false. dateBegin and dateEnd must have values, because .Value throws
        /// on null.
        /// </summary>
        public bool GetAllowedAbsenceDays(DateTime? dateBegin, DateTime? dateEnd, bool isDailyAbsence)
        {
            if (baseInstance != null)
            {
                DateTime? dataOd = baseInstance.DataOd;
                DateTime value = dataOd.Value;

                // Reloaded dates that match the loaded event exactly add nothing new, so the check
                // stops here with false.
                if (value == dateBegin)
                {
                    dataOd = baseInstance.DataDo;
                    value = dataOd.Value;

                    if (value == dateEnd)
                    {
                        return false;
                    }
                }
            }

            // The window runs from 1 January of the begin year to 31 December of the end year, so
            // a request that crosses a year boundary spans two years here.
            DateTime dateTime = new DateTime(dateBegin.Value.Year, 1, 1);
            DateTime dateTime2 = new DateTime(dateEnd.Value.Year, 12, 31);

            if (isDailyAbsence)
            {
                // For a daily absence across two years, each year is checked against its own
                // limit, counting work days from dateBegin to 31 December and from 1 January to
                // dateEnd.
                if (dateTime.Year != dateTime2.Year)
                {
                    DateTime dateTime3 = new DateTime(dateBegin.Value.Year, 1, 1);
                    DateTime dateTime4 = new DateTime(dateBegin.Value.Year, 12, 31);
                    double? doubleValue = storageFactory(idEmployee)?.ReadComponent(14211, new DateRange(dateTime3, dateTime4))?.FirstOrDefault()?.GetAttrOrNull(14237)
                        .DoubleValue;

                    int numberOfWorkDays = eventsModel.GetNumberOfWorkDays(idEmployee, dateBegin.Value, dateTime4);
                    DateTime dateTime5 = new DateTime(dateEnd.Value.Year, 1, 1);
                    DateTime dateTime6 = new DateTime(dateEnd.Value.Year, 12, 31);
                    double? doubleValue2 = storageFactory(idEmployee)?.ReadComponent(14211, new DateRange(dateTime5, dateTime6))?.FirstOrDefault()?.GetAttrOrNull(14237)
                        .DoubleValue;

                    int numberOfWorkDays2 = eventsModel.GetNumberOfWorkDays(idEmployee, dateTime5, dateEnd.Value);
                    // The existing event counts inclusive calendar days: an event from 3 to 5
                    // March gives 2 + 1 = 3.
                    double num = ((baseInstance == null) ? 0.0 : (baseInstance.DataDo.Value - baseInstance.DataOd.Value).TotalDays + 1.0);
                    // Comparing a null limit gives false, so a missing value in the first year
                    // falls through to the second year's check.
                    if (numberOfWorkDays > num && doubleValue < (double)numberOfWorkDays - num)
                    {
                        return true;
                    }

                    // Example: 10 work days in the second year and a 3-day existing event give 7;
                    // the method returns true only when a limit value exists and is below 7.
                    if (numberOfWorkDays2 > num)
                    {
                        double? num2 = doubleValue2;
                        double num3 = (double)numberOfWorkDays2 - num;

                        return ((double?)num2).GetValueOrDefault() < num3 && num2.HasValue;
                    }

                    return false;
                }

                // Same-year daily path: a single limit read for the year and work days counted
                // over the whole request.
                double? doubleValue3 = storageFactory(idEmployee)?.ReadComponent(14211, new DateRange(dateTime, dateTime2))?.FirstOrDefault()?.GetAttrOrNull(14237)
                    .DoubleValue;

                int numberOfWorkDays3 = eventsModel.GetNumberOfWorkDays(idEmployee, dateBegin.Value, dateEnd.Value);
                // Example: 5 work days requested and an existing 3-day event give 5 − 3 = 2, so
                // the result is true only if the limit read here is below 2.
                double num4 = ((baseInstance == null) ? 0.0 : (baseInstance.DataDo.Value - baseInstance.DataOd.Value).TotalDays + 1.0);
                if (numberOfWorkDays3 > num4)
                {
                    double? num2 = doubleValue3;
                    double num3 = (double)numberOfWorkDays3 - num4;

                    return ((double?)num2).GetValueOrDefault() < num3 && num2.HasValue;
                }

                return false;
            }

            // An hourly absence reads a different attribute of the same yearly component and
            // compares hours instead of work days.
            double? doubleValue4 = storageFactory(idEmployee)?.ReadComponent(14211, new DateRange(dateTime, dateTime2))?.FirstOrDefault()?.GetAttrOrNull(15619)
                .DoubleValue;

            // Unlike the daily paths, the hours are not counted inclusively: 08:00 to 12:00 gives
            // 4, and the existing event's span is measured the same way.
            double totalHours = (dateEnd.Value - dateBegin.Value).TotalHours;
            double num5 = ((baseInstance == null) ? 0.0 : (baseInstance.DataDo.Value - baseInstance.DataOd.Value).TotalHours);
            if (totalHours > num5)
            {
                double? num2 = doubleValue4;
                double num3 = totalHours - num5;

                return ((double?)num2).GetValueOrDefault() < num3 && num2.HasValue;
            }

            return false;
        }

        /// <summary>
        /// Loads an event into the model and returns its dates and whether it is daily. Passing
        /// null clears baseInstance and returns null dates, and edit mode is then left as it was.
        /// </summary>
        public void GetDateFromEvent(IEventInstance eventInstance, out DateTime? beginDate, out DateTime? endDate, out bool dailyAbsence)
        {
            endDate = (beginDate = null);
            baseInstance = eventInstance;
            dailyAbsence = false;
            if (baseInstance != null)
            {
                beginDate = baseInstance.DataOd;
                endDate = baseInstance.DataDo;
                if (eventInstance.DataOd.HasValue && eventInstance.DataDo.HasValue)
                {
                    // The snapshot is taken only when both dates exist. It lets IsEditAndChange
                    // detect edits. Conflicts of an earlier check are cleared, so CanSaveEvents
                    // checks once before it reuses a result for unchanged input.
                    baseInstanceTupleLastCheck = new Tuple<int, DateTime, DateTime>((int)eventInstance.IdDef, eventInstance.DataOd.Value, eventInstance.DataDo.Value);
                    isBaseInstanceValid = true;
                    conflictedBaseEventIds = null;
                }

                if (baseInstance?.IdDef > 0)
                {
                    // Reverse lookup of the event definition id in the mapping. When no entry
                    // matches, the default pair has a null key, so the absence counts as not
                    // daily.
                    if (ConfigurationAndConstants.AbsenceMappings.ParentaLeaveToEventId.FirstOrDefault((KeyValuePair<string, int> x) => x.Value == baseInstance.IdDef).Key == "Urlop z tytułu opieki nad dzieckiem")
                    {
                        dailyAbsence = true;
                    }
                    else
                    {
                        dailyAbsence = false;
                    }
                }

                // Edit mode is entered even when one of the event's dates is missing; in that case
                // no snapshot is taken.
                isEditMode = true;
            }
        }

        /// <summary>
        /// Makes sure a record of component 15607 covers the year of dateBegin and, when dateEnd
        /// falls in another year, the year of dateEnd too. It only runs for employee ids above 1
        /// with both dates set.
        /// </summary>
        public void UpdateRightToHolidayForChildCareHrData(DateTime? dateBegin, DateTime? dateEnd, DictionaryElement ChildAbsenceType)
        {
            if (idEmployee > 1 && dateBegin.HasValue && dateEnd.HasValue)
            {
                // The first element whose Attribute is "1" is written into every newly added
                // record, together with ChildAbsenceType.
                DictionaryElement dictionaryElement = dictStorage.Read(DictionaryName.taknie).Elements.FirstOrDefault((DictionaryElement x) => x.Attribute == "1");
                DateTime dateTime = new DateTime(dateBegin.Value.Year, 1, 1);
                DateTime dateTime2 = new DateTime(dateBegin.Value.Year, 12, 31);
                IHrDataStorage hrDataStorage = storageFactory(idEmployee);
                // Only the first record found in the begin year is considered; any other records
                // in that year are left untouched.
                HrDataComponentValue hrDataComponentValue = hrDataStorage?.ReadComponent(15607, new DateRange(dateTime, dateTime2))?.FirstOrDefault();
                // A request that crosses a year boundary handles the begin year with dateBegin and
                // the end year with dateEnd, in separate blocks.
                if (dateEnd.Value.Year != dateTime.Year)
                {
                    DateTime dateTime3 = new DateTime(dateEnd.Value.Year, 1, 1);
                    DateTime dateTime4 = new DateTime(dateEnd.Value.Year, 12, 31);
                    HrDataComponentValue hrDataComponentValue2 = hrDataStorage?.ReadComponent(15607, new DateRange(dateTime3, dateTime4))?.FirstOrDefault();
                    HrDataComponentValue hrDataComponentValue3;
                    DateTime? dateTime5;
                    if (hrDataComponentValue != null)
                    {
                        dateTime5 = dateBegin;
                        DateTime begin = hrDataComponentValue.Range.Begin;
                        // Stretching an existing record: a date before its start moves the start
                        // back. Example: a record covering 1 March to 30 June with dateBegin on 10
                        // February becomes 10 February to 30 June.
                        if (dateTime5.HasValue ? (dateTime5.GetValueOrDefault() < begin) : false)
                        {
                            hrDataComponentValue3 = HrDataComponentValue.CreateForUpdate(15607, new DateRange(dateTime5 ?? DateTime.MinValue, hrDataComponentValue.Range.End));
                            hrDataStorage?.UpdateComponentValue(hrDataComponentValue3, 0, hrDataComponentValue.Range);
                        }

                        dateTime5 = dateBegin;
                        begin = hrDataComponentValue.Range.End;
                        // A date after the record's end extends it to 31 December: the same record
                        // with dateBegin on 5 August becomes 1 March to 31 December.
                        if (dateTime5.HasValue ? (dateTime5.GetValueOrDefault() > begin) : false)
                        {
                            hrDataComponentValue3 = HrDataComponentValue.CreateForUpdate(15607, new DateRange(hrDataComponentValue.Range.Begin, dateTime2));
                            hrDataStorage?.UpdateComponentValue(hrDataComponentValue3, 0, hrDataComponentValue.Range);
                        }
                    }
                    else
                    {
                        // When the year has no record, a new one for the whole year is appended,
                        // carrying both dictionary values as attributes 15608 and 15609.
                        hrDataComponentValue3 = HrDataComponentValue.CreateForAdd(15607, new DateRange(dateTime, dateTime2), int.MinValue).AddOrUpdateAttribute(15608, HrValueType.Dictionary, HrDataValue.From(dictionaryElement.DictId, dictionaryElement.ValueId))
                            .AddOrUpdateAttribute(15609, HrValueType.Dictionary, HrDataValue.From(ChildAbsenceType.DictId, ChildAbsenceType.ValueId));
                        hrDataStorage?.AppendComponentValue(hrDataComponentValue3, DateRange.FromMinToMax, forced: false);
                    }

                    // End-year record, handled like the begin-year one but driven by dateEnd, and
                    // extended to 31 December of the end year.
                    if (hrDataComponentValue2 != null)
                    {
                        dateTime5 = dateEnd;
                        DateTime begin = hrDataComponentValue2.Range.Begin;
                        if (dateTime5.HasValue ? (dateTime5.GetValueOrDefault() < begin) : false)
                        {
                            hrDataComponentValue3 = HrDataComponentValue.CreateForUpdate(15607, new DateRange(dateTime5 ?? DateTime.MinValue, hrDataComponentValue2.Range.End));
                            hrDataStorage?.UpdateComponentValue(hrDataComponentValue3, 0, hrDataComponentValue2.Range);
                        }

                        dateTime5 = dateEnd;
                        begin = hrDataComponentValue2.Range.End;
                        if (dateTime5.HasValue ? (dateTime5.GetValueOrDefault() > begin) : false)
                        {
                            hrDataComponentValue3 = HrDataComponentValue.CreateForUpdate(15607, new DateRange(hrDataComponentValue2.Range.Begin, dateTime4));
                            hrDataStorage?.UpdateComponentValue(hrDataComponentValue3, 0, hrDataComponentValue2.Range);
                        }
                    }
                    else
                    {
                        HrDataComponentValue hrDataComponentValue4 = HrDataComponentValue.CreateForAdd(15607, new DateRange(dateTime3, dateTime4), int.MinValue).AddOrUpdateAttribute(15608, HrValueType.Dictionary, HrDataValue.From(dictionaryElement.DictId, dictionaryElement.ValueId))
                            .AddOrUpdateAttribute(15609, HrValueType.Dictionary, HrDataValue.From(ChildAbsenceType.DictId, ChildAbsenceType.ValueId));
                        hrDataStorage?.AppendComponentValue(hrDataComponentValue4, DateRange.FromMinToMax, forced: false);
                    }
                }
                else if (hrDataComponentValue != null)
                {
                    // Same-year request: only dateBegin is compared with the existing record, so
                    // dateEnd never stretches it.
                    DateTime? dateTime5 = dateBegin;
                    DateTime begin = hrDataComponentValue.Range.Begin;
                    if (dateTime5.HasValue ? (dateTime5.GetValueOrDefault() < begin) : false)
                    {
                        HrDataComponentValue hrDataComponentValue5 = HrDataComponentValue.CreateForUpdate(15607, new DateRange(dateTime5 ?? DateTime.MinValue, hrDataComponentValue.Range.End));
                        hrDataStorage?.UpdateComponentValue(hrDataComponentValue5, 0, hrDataComponentValue.Range);
                    }

                    dateTime5 = dateBegin;
                    begin = hrDataComponentValue.Range.End;
                    if (dateTime5.HasValue ? (dateTime5.GetValueOrDefault() > begin) : false)
                    {
                        HrDataComponentValue hrDataComponentValue6 = HrDataComponentValue.CreateForUpdate(15607, new DateRange(hrDataComponentValue.Range.Begin, dateTime2));
                        hrDataStorage?.UpdateComponentValue(hrDataComponentValue6, 0, hrDataComponentValue.Range);
                    }
                }
                else
                {
                    HrDataComponentValue hrDataComponentValue7 = HrDataComponentValue.CreateForAdd(15607, new DateRange(dateTime, dateTime2), int.MinValue).AddOrUpdateAttribute(15608, HrValueType.Dictionary, HrDataValue.From(dictionaryElement.DictId, dictionaryElement.ValueId))
                        .AddOrUpdateAttribute(15609, HrValueType.Dictionary, HrDataValue.From(ChildAbsenceType.DictId, ChildAbsenceType.ValueId));
                    hrDataStorage?.AppendComponentValue(hrDataComponentValue7, DateRange.FromMinToMax, forced: false);
                }
            }
        }

        /// <summary>
        /// Appends a record covering all dates with the given name, surname and birth date; nothing
        /// is written without a birth date. CheckIfValidChildExists later reads the birth-date
        /// attribute 8318.
        /// </summary>
        public void AddOffspringHrData(string Name, string Surname, DateTime? BirthDate)
        {
            if (BirthDate.HasValue)
            {
                IHrDataStorage hrDataStorage = storageFactory(idEmployee);
                HrDataComponentValue hrDataComponentValue = HrDataComponentValue.CreateForAdd(15150, new DateRange(DateTime.MinValue, DateTime.MaxValue), int.MinValue).AddOrUpdateAttribute(8313, HrValueType.String, HrDataValue.From(Name))
                    .AddOrUpdateAttribute(8315, HrValueType.String, HrDataValue.From(Surname))
                    .AddOrUpdateAttribute(8318, HrValueType.Date, HrDataValue.From(BirthDate));
                hrDataStorage?.AppendComponentValue(hrDataComponentValue, DateRange.FromMinToMax, forced: false);
            }
        }

        /// <summary>
        /// Creates the event, or updates the loaded one with the new period, choosing the daily or
        /// hourly call by the declaration's absence type. It returns false for a missing employee,
        /// dates or absence type, or an unmapped definition. message is always left null.
        /// </summary>
        public bool SaveEvents(DateTime? applicationPeriodFrom, DateTime? applicationPeriodTo, ChildCareDeclaration childCareDeclaration, out string message)
        {
            message = null;
            if (idEmployee < 1 || !applicationPeriodFrom.HasValue || !applicationPeriodTo.HasValue || childCareDeclaration == null || childCareDeclaration.SelectedAbsenceType == null)
            {
                return false;
            }

            // The same one-element list is passed to every update and create call below.
            List<int> list = new List<int> { 20 };
            GetIdDefZdarzen(childCareDeclaration, out var idBaseEventDef, out var isHourly);
            if (idBaseEventDef > 0)
            {
                if (baseInstance != null)
                {
                    // The dates are written into the loaded instance before the update call, so
                    // they stay changed even if the events model does not apply the update.
                    baseInstance.DataOd = applicationPeriodFrom.Value;
                    baseInstance.DataDo = applicationPeriodTo.Value;
                    if (!isHourly)
                    {
                        eventsModel.UpdateEvent(baseInstance, applicationPeriodFrom.Value, applicationPeriodTo.Value, list);
                    }
                    else
                    {
                        eventsModel.UpdateHourlyEvent(baseInstance, applicationPeriodFrom.Value, applicationPeriodTo.Value, list);
                    }
                }
                else
                {
                    // A newly created event becomes baseInstance, so later saves update it instead
                    // of creating another one; a null result makes this method return false.
                    baseInstance = (isHourly ? eventsModel.SaveHourlyEvent(idEmployee, idBaseEventDef, applicationPeriodFrom.Value, applicationPeriodTo.Value, list) : eventsModel.SaveEventWithScope(idEmployee, idBaseEventDef, applicationPeriodFrom.Value, applicationPeriodTo.Value, list));
                }

                return baseInstance != null;
            }

            return false;
        }

        /// <summary>
        /// Resets the employee and the event state. The storage factory and the conflict list are
        /// kept, and a new employee must be set through ChangeEmp.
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
        /// With no loaded event this succeeds without doing anything. After a removal, the instance
        /// is still held in baseInstance.
        /// </summary>
        public bool RemoveEvents(out string message)
        {
            message = null;
            if (idEmployee >= 1)
            {
                if (baseInstance != null)
                {
                    if (!eventsModel.RemoveEventWithScope(baseInstance))
                    {
                        message = AbsenceRegistrationResources.AbsenceRemoveError;
                        return false;
                    }

                    // Linked absence states are removed only after the events model has removed
                    // the event, so a failed removal leaves them in place.
                    absenceStatesRepo.RemoveLinkedInstances((int)baseInstance.IdInst);
                }

                return true;
            }

            return false;
        }

        public bool ConfirmEvents(out string message)
        {
            bool flag = true;
            message = null;
            if (idEmployee >= 1)
            {
                // baseInstance is passed by reference so that, once confirmed, it is replaced by
                // the instance read back from the events model, which HasEventsConfirmed then
                // checks.
                flag &= ConfirmEvent(ref baseInstance);
                if (!flag)
                {
                    message = AbsenceRegistrationResources.AbsenceExecuteError;
                }

                return flag;
            }

            return false;
        }

        private bool ConfirmEvent(ref IEventInstance instance)
        {
            if (instance != null)
            {
                // The named action is switched off before execution.
                eventsModel.SetUnactiveAction(instance, new List<string> { "Wprowadzenie danych o potomstwie pracownika" });
                // Execution succeeds only if the event can also be read back. Otherwise false is
                // returned and the caller's instance is left unchanged.
                if (!eventsModel.ExecuteEvent(instance) || !eventsModel.GetEventById(instance.IdInst, out var result))
                {
                    return false;
                }

                instance = result;
            }

            return true;
        }

        /// <summary>
        /// True when the youngest recorded child (latest birth date) was born on or before
        /// dateBegin and turns 14 after dateEnd. Example: born 10 May 2015, its 14th birthday is 10
        /// May 2029, so a period ending 9 May 2029 passes and one ending 10 May 2029 does not.
        /// </summary>
        public bool CheckIfValidChildExists(DateTime? dateBegin, DateTime? dateEnd)
        {
            if (idEmployee < 1 || !dateBegin.HasValue || !dateEnd.HasValue || dateBegin > dateEnd)
            {
                return false;
            }

            // Records without a birth date are ignored. If the storage is null, the whole chain
            // gives null.
            HrDataComponentValue hrDataComponentValue = storageFactory(idEmployee)?.ReadComponent(15150, DateRange.FromMinToMax).Where((HrDataComponentValue x) => x.GetAttrOrNull(8318)?.DateValue.HasValue == true)
                .OrderBy((HrDataComponentValue x) => x.GetAttrOrNull(8318).DateValue.Value)
                .LastOrDefault();

            DateTime? dateValue = hrDataComponentValue?.GetAttrOrNull(8318)?.DateValue;
            // Without any child the date falls back to DateTime.MinValue, whose 14th birthday lies
            // far before any realistic dateEnd, so the result is false.
            DateTime dateTime = ((dateValue.HasValue) ? dateValue.GetValueOrDefault() : DateTime.MinValue);

            return dateTime.AddYears(14) > dateEnd.Value && dateTime <= dateBegin.Value;
        }

        /// <summary>
        /// Asks the events model whether the period can be added, or whether the loaded event can
        /// be updated, and returns the conflicting absences on failure. Repeating a request with
        /// the same definition and dates returns the cached result with wasChecked false, unless
        /// forceCanSaveViaEventMgr is set.
        /// </summary>
        public bool CanSaveEvents(DateTime? beginDate, DateTime? endDate, ChildCareDeclaration childCareDeclaration, out string error, out string warning, out bool wasChecked, out ConflictData[] conflictedAbsences, bool forceCanSaveViaEventMgr)
        {
            error = null;
            warning = null;
            wasChecked = false;
            conflictedAbsences = Array.Empty<ConflictData>();
            if (idEmployee >= 1 && beginDate.HasValue && endDate.HasValue && !isStillChecking && childCareDeclaration != null)
            {
                isStillChecking = true;
                GetIdDefZdarzen(childCareDeclaration, out var idBaseEventDef, out var isHourly);
                if (idBaseEventDef > 0)
                {
                    // The cache applies only when a previous check stored a non-null conflict
                    // list; GetDateFromEvent clears that list, so the first request after loading
                    // an event always reaches the events model.
                    if (!forceCanSaveViaEventMgr && baseInstanceTupleLastCheck != null && conflictedBaseEventIds != null && baseInstanceTupleLastCheck.Item1 == idBaseEventDef && baseInstanceTupleLastCheck.Item2 == beginDate.Value && baseInstanceTupleLastCheck.Item3 == endDate.Value)
                    {
                        isStillChecking = false;
                        conflictedAbsences = ToConflictedData(conflictedBaseEventIds);
                        return isBaseInstanceValid;
                    }

                    // The snapshot and an empty conflict list are stored before the call, so a
                    // repeated request reuses this result even if this check fails.
                    baseInstanceTupleLastCheck = new Tuple<int, DateTime, DateTime>(idBaseEventDef, beginDate.Value, endDate.Value);
                    conflictedBaseEventIds = new List<int>();
                    wasChecked = true;
                    // The error code is only a default; it is overwritten through the out
                    // parameter of whichever check runs.
                    EventErrorCode errorCode = EventErrorCode.ERROR_IEV_UNKNOWNDEF;
                    bool flag;
                    if (baseInstance != null)
                    {
                        flag = eventsModel.CanUpdateEvent(baseInstance, beginDate.Value, endDate.Value, out error, out warning, out errorCode, out conflictedBaseEventIds);
                        // The ERROR_IEV_RES_LIMIT_W code turns a failure into success with an
                        // empty error, while any warning text is kept.
                        if (errorCode == EventErrorCode.ERROR_IEV_RES_LIMIT_W)
                        {
                            flag = true;
                            error = string.Empty;
                        }

                        if (flag)
                        {
                            isBaseInstanceValid = true;
                            isStillChecking = false;
                            return true;
                        }

                        // A failed update check marks the snapshot invalid, so a repeated
                        // identical request returns false from the cache.
                        isBaseInstanceValid = false;
                    }
                    else
                    {
                        flag = (isHourly ? eventsModel.CanAddHourlyEvent(idEmployee, idBaseEventDef, beginDate.Value, endDate.Value, out error, out warning, out errorCode, out conflictedBaseEventIds) : eventsModel.CanAddEvent(idEmployee, idBaseEventDef, beginDate.Value, endDate.Value, out error, out warning, out errorCode, out conflictedBaseEventIds));
                        if (errorCode == EventErrorCode.ERROR_IEV_RES_LIMIT_W)
                        {
                            flag = true;
                            error = string.Empty;
                        }

                        if (flag)
                        {
                            isBaseInstanceValid = true;
                            isStillChecking = false;
                            return true;
                        }

                        isBaseInstanceValid = false;
                    }

                    // Conflicts are turned into view models only on failure; a successful check
                    // returns the empty array set at the start.
                    conflictedAbsences = ToConflictedData(conflictedBaseEventIds);
                }

                isStillChecking = false;
                return false;
            }

            return false;
        }

        /// <summary>
        /// Maps the declaration's absence type attribute "1" to the daily definition and "2" to the
        /// hourly one. Any other value, or a missing mapping key, leaves the id at 0, which makes
        /// SaveEvents and CanSaveEvents return false.
        /// </summary>
        private static void GetIdDefZdarzen(ChildCareDeclaration childCareDeclaration, out int idBaseEventDef, out bool isHourly)
        {
            idBaseEventDef = 0;
            isHourly = false;
            if (childCareDeclaration?.SelectedAbsenceType != null)
            {
                switch (childCareDeclaration.SelectedAbsenceType.Attribute)
                {
                    case "1":
                        if (ConfigurationAndConstants.AbsenceMappings.ParentaLeaveToEventId.ContainsKey("Urlop z tytułu opieki nad dzieckiem"))
                        {
                            idBaseEventDef = ConfigurationAndConstants.AbsenceMappings.ParentaLeaveToEventId["Urlop z tytułu opieki nad dzieckiem"];
                            isHourly = false;
                        }

                        break;
                    case "2":
                        if (ConfigurationAndConstants.AbsenceMappings.ParentaLeaveToEventId.ContainsKey("Urlop z tytułu opieki nad dzieckiem godzinowy"))
                        {
                            idBaseEventDef = ConfigurationAndConstants.AbsenceMappings.ParentaLeaveToEventId["Urlop z tytułu opieki nad dzieckiem godzinowy"];
                            isHourly = true;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Reads, for the year of dateFrom, the string form of attribute 15609, which
        /// UpdateRightToHolidayForChildCareHrData writes from ChildAbsenceType. dateFrom must have
        /// a value when an employee is set, because .Value throws on null.
        /// </summary>
        public bool ReadAbsenceDurationType(DateTime? dateFrom, out string absenceTypeName)
        {
            absenceTypeName = null;
            if (idEmployee > 0)
            {
                DateTime begin = new DateTime(dateFrom.Value.Year, 1, 1);
                DateTime end = new DateTime(dateFrom.Value.Year, 12, 31);
                // A missing storage or a missing record makes the null-conditional chain give null
                // instead of throwing.
                string stringValue = (storageFactory(idEmployee)?.ReadComponent(15607, new DateRange(begin, end))?.FirstOrDefault())?
                    .GetAttrOrNull(15609).StringValue;

                absenceTypeName = stringValue;
                // True when nothing is recorded for the year or when the recorded value is "brak";
                // the value read is returned through absenceTypeName in either case.
                return stringValue == null || stringValue == "brak";
            }

            return false;
        }
    }
}
