namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
    using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
    using PrilaDex.Payroll.Interfaces.Business;

    /// <summary>
    /// Usable model for events data.
    /// </summary>
    public class EventsModel : IEventsModel
    {
        private readonly IEventMgr eventMgr;
        private readonly IEventDefMgr eventDefMgr;
        private readonly Func<ITimePeriod> timePeriod;
        private readonly IPeriodMgr periodMgr;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventsModel"/> class.
        /// </summary>
        /// <param name="eventMgr">Type of interface <see cref="eventMgr"/></param>
        /// <param name="eventDefMgr">Type of interface <see cref="eventDefMgr"/></param>
        /// <param name="timePeriod">Type of interface <see cref="timePeriod"/></param>
        /// <param name="periodMgr">Type of service for <see cref="periodMgr"/></param>
        public EventsModel(
            IEventMgr eventMgr,
            IEventDefMgr eventDefMgr,
            Func<ITimePeriod> timePeriod,
            IPeriodMgr periodMgr)
        {
            // The null checks here make the later eventMgr != null guards always true for
            // instances built through this constructor.
            this.eventMgr = eventMgr ?? throw new ArgumentNullException(nameof(eventMgr) + " nie może być nullem.");
            this.eventDefMgr = eventDefMgr ?? throw new ArgumentNullException(nameof(eventDefMgr) + " nie może być nullem.");
            this.timePeriod = timePeriod ?? throw new ArgumentNullException(nameof(timePeriod) + " nie może być nullem.");
            this.periodMgr = periodMgr ?? throw new ArgumentNullException(nameof(periodMgr) + " nie może być nullem.");
        }

        /// <summary>
        /// Checks whether you have the right to add an event.
        /// Use this method for insert.
        /// </summary>
        /// <param name="dwEmpId"> Employee ID </param>
        /// <param name="dwEventDef">Any positive number identifying the definition of the event 
        /// <returns>
        /// Defined in <see cref="C1060Constants"/>.
        /// Returned value of the </returns>
        /// .</param>
        /// <param name="dataOd"> Beginning of the event </param>
        /// <param name="dateDo"> End of the event </param>
        /// <param name="errorMsg"> Null in the event passes all restrictions </param>
        /// <param name="warningMsg">Warrning message</param>
        /// <param name="errorCode">Code prepared for identificatin of errors</param>
        /// <param name="conflictedEventIds">List of ids of conflicted events</param>
        /// <param name="skipEventDef">Any positive number identifying definition of the event.This event definition's actions will be skiped</param>
        /// <returns></returns>
        public bool CanAddEvent(
            int dwEmpId,
            int dwEventDef,
            DateTime dataOd,
            DateTime dateDo,
            out string errorMsg,
            out string warningMsg,
            out AbsenceRegistrationEnums.EventErrorCode errorCode,
            out List<int> conflictedEventIds,
            List<int> skipEventDef = null)
        {
            errorMsg = null;
            warningMsg = null;
            conflictedEventIds = null;
            errorCode = AbsenceRegistrationEnums.EventErrorCode.ERROR_IEV_OK;
            // Every outcome other than a zero result, including a missing manager, returns false.
            if (this.eventMgr != null)
            {
                var result = ((IEventMgrUnsafe)this.eventMgr).CanAddEvent(
                    dwEmpId,
                    dwEventDef,
                    dataOd,
                    dateDo,
                    ref errorMsg,
                    ref warningMsg,
                    ref conflictedEventIds,
                    skipEventDef);
                // The native result is mapped to the enum by name or number. When that fails,
                // errorCode stays ERROR_IEV_OK even though the method may return false, so callers
                // should trust the bool over errorCode.
                if (Enum.TryParse(result.ToString(), out AbsenceRegistrationEnums.EventErrorCode errorResult))
                {
                    errorCode = errorResult;
                }

                // Only a zero result means the event may be added. Any other value, including
                // warnings, returns false.
                return result == 0;
            }

            return false;
        }

        /// <summary>
        /// Checks whether you have the right to add an event.
        /// </summary>
        /// <param name="dwEmpId"> Employee ID </param>
        /// <param name="dwEventDef">Any positive number identifying the definition of the event 
        /// <returns>
        /// Defined in <see cref="C1060Constants"/>.
        /// Returned value of the </returns>
        /// .</param>
        /// <param name="dataOd"> Beginning of the event </param>
        /// <param name="dateDo"> End of the event </param>
        /// <param name="errorMsg"> Null in the event passes all restrictions </param>
        /// <param name="warningMsg">Warrning message</param>
        /// <param name="errorCode">Code prepared for identificatin of errors</param>
        /// <param name="conflictedEventIds">List of ids of conflicted events</param>
        /// <param name="actionWithTempate">Descriptions of actions with template</param>
        /// <param name="skipEventDef">Any positive number identifying definition of the event.This event definition's actions will be skiped</param>
        /// <returns></returns>
        public bool CanAddEventWithScope(
            int dwEmpId,
            int dwEventDef,
            DateTime dataOd,
            DateTime dateDo,
            out string errorMsg,
            out string warningMsg,
            out AbsenceRegistrationEnums.EventErrorCode errorCode,
            out List<int> conflictedEventIds,
            Dictionary<int, int> actionWithTempate,
            List<int> skipEventDef = null)
        {
            errorMsg = null;
            warningMsg = null;
            conflictedEventIds = null;
            errorCode = AbsenceRegistrationEnums.EventErrorCode.ERROR_IEV_OK;
            if (this.eventMgr != null)
            {
                // Template actions are passed to the scoped check unchanged; a null dictionary is
                // not checked here.
                var result = ((IEventMgrUnsafe)this.eventMgr).CanAddEventWithScope(
                    dwEmpId,
                    dwEventDef,
                    dataOd,
                    dateDo,
                    ref errorMsg,
                    ref warningMsg,
                    ref conflictedEventIds,
                    actionWithTempate,
                    skipEventDef);
                if (Enum.TryParse(result.ToString(), out AbsenceRegistrationEnums.EventErrorCode errorResult))
                {
                    errorCode = errorResult;
                }

                return result == 0;
            }

            return false;
        }

        /// <summary>
        /// Method to check whether you have the right to add hourly event.
        /// </summary>
        /// <param name="dwEmpId"> Employee ID </param>
        /// <param name="dwEventDef">Any positive number identifying the definition of the event 
        /// <returns>
        /// Defined in <see cref="C1060Constants"/>.
        /// Returned value of the </returns>
        /// .</param>
        /// <param name="timeFrom"> Beginning of the event </param>
        /// <param name="timeTo"> End of the event </param>
        /// <param name="errorMsg"> Null in the event passes all restrictions </param>
        /// <param name="warningMsg">Warrning message</param>
        /// <param name="errorCode">Code prepared for identificatin of errors</param>
        /// <param name="conflictedEventIds">List of ids of conflicted events</param>
        /// <param name="skipEventDef">Any positive number identifying definition of the event.This event definition's actions will be skiped</param>
        /// <returns></returns>
        public bool CanAddHourlyEvent(
            int dwEmpId,
            int dwEventDef,
            DateTime timeFrom,
            DateTime timeTo,
            out string errorMsg,
            out string warningMsg,
            out AbsenceRegistrationEnums.EventErrorCode errorCode,
            out List<int> conflictedEventIds,
            List<int> skipEventDef = null)
        {
            errorMsg = null;
            warningMsg = null;
            conflictedEventIds = null;
            errorCode = AbsenceRegistrationEnums.EventErrorCode.ERROR_IEV_OK;
            if (this.eventMgr != null)
            {
                // The factory gives a fresh period object for each bound, so begin and end never
                // share one instance. Only hour and minute go across; the day comes from
                // timeFrom.Date, which means timeTo's date is ignored.
                var hourOd = this.timePeriod();
                hourOd.Godziny = timeFrom.Hour;
                hourOd.Minuty = timeFrom.Minute;
                var hourDo = this.timePeriod();
                hourDo.Godziny = timeTo.Hour;
                hourDo.Minuty = timeTo.Minute;

                // The overload taking a day plus two time periods is the hourly variant of the
                // check.
                var result = ((IEventMgrUnsafe)this.eventMgr).CanAddEvent(
                    dwEmpId,
                    dwEventDef,
                    timeFrom.Date,
                    hourOd,
                    hourDo,
                    ref errorMsg,
                    ref warningMsg,
                    ref conflictedEventIds,
                    skipEventDef);
                if (Enum.TryParse(result.ToString(), out AbsenceRegistrationEnums.EventErrorCode errorResult))
                {
                    errorCode = errorResult;
                }

                return result == 0;
            }

            return false;
        }

        /// <summary>
        /// Execution of the event
        /// </summary>
        /// <param name="evnt">Description of an event - it can be a placeholder of object <see cref="IEventInstance"/>.</param>
        /// <returns>True if the execution succeeds.</returns>
        public bool ExecuteEvent(IEventInstance evnt)
            => this.eventMgr != null && evnt != null && ((IEventMgrUnsafe)this.eventMgr).ExecutActions(evnt, false);

        /// <summary>
        /// Execution of the speciffic operation inside the instance.
        /// </summary>
        /// <param name="evnt">Description of an event - it can be a placeholder of object <see cref="IEventInstance"/>.</param>
        /// <param name="defAction">Id of action in database.</param>
        /// <param name="withWindows"> If the parameter is true, the additional window is open to parametrize the action. </param>
        /// <returns>True if the execution succeeds.</returns>
        public bool ExecuteAction(IEventInstance evnt, long defAction, bool withWindows)
             => this.eventMgr != null && evnt != null && defAction > 0 && ((IEventMgrUnsafe)this.eventMgr).ExecutAction(evnt, defAction, withWindows);

        /// <summary>
        /// Method to save and execute event.
        /// If a conflict occus in instance dates where also wchich save for others days.
        /// </summary>
        /// <param name="dwEmpId"> Employee ID </param>
        /// <param name="dwEventDef">Any positive number identifying the definition of the event 
        /// <returns>
        /// Defined in <see cref="C1060Constants"/>.
        /// Returned value of the </returns>
        /// .</param>
        /// <param name="dataOd"> Beginning of the event </param>
        /// <param name="dateDo"> End of the event </param>
        /// <returns> True if event has been saved and executed </returns>
        public bool SaveAndExecuteEvent(int dwEmpId, int dwEventDef, DateTime dataOd, DateTime dateDo)
        {
            if (this.eventMgr != null)
            {
                // Errors to skip are passed as null, so every stored-procedure error stops the
                // save. Actions run only after a save that returned an instance.
                var evnt = ((IEventMgrUnsafe)this.eventMgr).AddEvent(dwEmpId, dwEventDef, dataOd, dateDo, null);
                if (evnt != null)
                {
                    return ((IEventMgrUnsafe)this.eventMgr).ExecutActions(evnt, false);
                }
            }

            return false;
        }

        /// <summary>
        /// Method to save and execute event.
        /// If a conflict occus in instance dates where also wchich save for others days.
        /// </summary>
        /// <param name="evnt">Description of an event - it can be a placeholder of object <see cref="IEventInstance"/>. </param>
        /// <returns> True if event has been saved and executed </returns>
        public bool SaveAndExecuteEvent(IEventInstance evnt)
        {
            if (this.eventMgr != null && evnt != null)
            {
                // The instance returned by the save replaces the argument, so actions run on the
                // stored copy.
                evnt = ((IEventMgrUnsafe)this.eventMgr).AddEvent(evnt.IdPracownika, evnt, null);
                if (evnt != null)
                {
                    return ((IEventMgrUnsafe)this.eventMgr).ExecutActions(evnt, false);
                }
            }

            return false;
        }

        /// <summary>
        /// Method to save event.
        /// </summary>
        /// <param name="dwEmpId"> Employee ID </param>
        /// <param name="dwEventDef">Any positive number identifying the definition of the event 
        /// <returns>
        /// Defined in <see cref="C1060Constants"/>.
        /// Returned value of the </returns>
        /// .</param>
        /// <param name="dataOd"> Beginning of the event </param>
        /// <param name="dateDo"> End of the event </param>
        /// <param name="errorMessagesToSkip">Method skips errors in stored procedures whose there is the same chain.</param>>
        /// <returns> IEventInstance, if event has not been saved then null returned</returns>
        public IEventInstance SaveEvent(int dwEmpId, int dwEventDef, DateTime dataOd, DateTime dateDo, List<int> errorMessagesToSkip = null)
                => this.eventMgr != null ? ((IEventMgrUnsafe)this.eventMgr).AddEvent(dwEmpId, dwEventDef, dataOd, dateDo, errorMessagesToSkip) : null;

        /// <summary>
        /// Method to save event.
        /// </summary>
        /// <param name="dwEmpId">Employee ID</param>
        /// <param name="dwEventDef">Any positive number identifying the definition of the event</param>
        /// <param name="dataOd">Beginning of the event</param>
        /// <param name="dateDo">End of the event</param>
        /// <param name="errorMessagesToSkip">Method skips errors in stored procedures whose there is the same chain.</param>
        /// <returns>IEventInstance, if event has not been saved then null returned</returns>
        public IEventInstance SaveEventWithScope(int dwEmpId, int dwEventDef, DateTime dataOd, DateTime dateDo, List<int> errorMessagesToSkip = null)
            => this.eventMgr != null ? ((IEventMgrUnsafe)this.eventMgr).AddEventWithScope(dwEmpId, dwEventDef, dataOd, dateDo, errorMessagesToSkip) : null;

        /// <summary>
        /// Method to save event.
        /// </summary>
        /// <param name="dwEmpId">Employee ID</param>
        /// <param name="dwEventDef">Any positive number identifying the definition of the event
        /// <returns>
        /// Defined in <see cref="C1060Constants"/>.
        /// Returned value of the .
        /// </returns>
        /// .</param>
        /// <param name="dataOd">Beginning of the event</param>
        /// <param name="dateDo">End of the event</param>
        /// <param name="actionWithTempate">Descriptions of actions with template</param>
        /// <param name="errorMessagesToSkip">Method skips errors in stored procedures whose there is the same chain.</param>
        /// <returns>IEventInstance, if event has not been saved then null returned</returns>
        public IEventInstance SaveEventWithScope(int dwEmpId, int dwEventDef, DateTime dataOd, DateTime dateDo, Dictionary<int, int> actionWithTempate, List<int> errorMessagesToSkip = null)
            => this.eventMgr != null ? ((IEventMgrUnsafe)this.eventMgr).AddEventWithScope(dwEmpId, dwEventDef, dataOd, dateDo, actionWithTempate, errorMessagesToSkip) : null;

        /// <summary>
        /// Method to save event.
        /// </summary>
        /// <param name="evnt">Description of the event.</param>
        /// <param name="errorMessagesToSkip">Method skips errors in stored procedures whose there is the same chain.</param>
        /// <returns>IEventInstance, if event has not been saved then null returned</returns>
        public IEventInstance SaveEvent(IEventInstance evnt, List<int> errorMessagesToSkip = null)
            => this.eventMgr != null && evnt != null ? ((IEventMgrUnsafe)this.eventMgr).AddEvent(evnt.IdPracownika, evnt, errorMessagesToSkip) : null;

        /// <summary>
        /// Method to save hourly event.
        /// </summary>
        /// <param name="dwEmpId"> Employee ID </param>
        /// <param name="dwEventDef">Any positive number identifying the definition of the event 
        /// <returns>
        /// Defined in <see cref="C1060Constants"/>.
        /// Returned value of the </returns>
        /// .</param>
        /// <param name="timeFrom"> Beginning of the event </param>
        /// <param name="timeTo"> End of the event </param>
        /// <param name="errorMessagesToSkip">Method skips errors in stored procedures whose there is the same chain.</param>
        /// <returns>Id of saved instance or null if creation of instance failed</returns>
        public IEventInstance SaveHourlyEvent(int dwEmpId, int dwEventDef, DateTime timeFrom, DateTime timeTo, List<int> errorMessagesToSkip = null)
        {
            if (this.eventMgr != null)
            {
                var hourOd = this.timePeriod();
                hourOd.Godziny = timeFrom.Hour;
                hourOd.Minuty = timeFrom.Minute;
                var hourDo = this.timePeriod();
                hourDo.Godziny = timeTo.Hour;
                hourDo.Minuty = timeTo.Minute;
                // Only timeFrom's date is used; timeTo supplies its hour and minute.
                return ((IEventMgrUnsafe)this.eventMgr).AddEvent(dwEmpId, dwEventDef, timeFrom.Date, hourOd, hourDo, errorMessagesToSkip);
            }

            return null;
        }

        /// <summary>
        /// Method to save and execute hourly event.
        /// </summary>
        /// <param name="dwEmpId"> Employee ID </param>
        /// <param name="dwEventDef">Any positive number identifying the definition of the event 
        /// <returns>
        /// Defined in <see cref="C1060Constants"/>.
        /// Returned value of the </returns>
        /// .</param>
        /// <param name="timeFrom"> Beginning of the event </param>
        /// <param name="timeTo"> End of the event </param>
        /// <returns> True if event has been saved and executed </returns>
        public bool SaveAndExecuteHourlyEvent(int dwEmpId, int dwEventDef, DateTime timeFrom, DateTime timeTo)
        {
            if (this.eventMgr != null)
            {
                var hourOd = this.timePeriod();
                hourOd.Godziny = timeFrom.Hour;
                hourOd.Minuty = timeFrom.Minute;
                var hourDo = this.timePeriod();
                hourDo.Godziny = timeTo.Hour;
                hourDo.Minuty = timeTo.Minute;
                // Actions run only when the hourly save returned an instance.
                var evnt = ((IEventMgrUnsafe)this.eventMgr).AddEvent(dwEmpId, dwEventDef, timeFrom.Date, hourOd, hourDo, null);
                if (evnt != null)
                {
                    return ((IEventMgrUnsafe)this.eventMgr).ExecutActions(evnt, false);
                }
            }

            return false;
        }

        /// <summary>
        /// This method load event insted of introduction of measures which return <see cref="IEventInstance"/>.<brk/>
        /// The existence of the event can be tested because it is defined in the date space
        /// </summary>
        /// <param name="dwEmpId"> Employee ID </param>
        /// <param name="dwEventDef">Any positive number identifying the definition of the event 
        /// <returns>
        /// Defined in <see cref="C1060Constants"/>.
        /// Returned value of the </returns>
        /// .</param>
        /// <param name="dataOd"> Beginning of the event </param>
        /// <param name="dateDo"> End of the event </param>
        /// <returns>
        /// <![CDATA[If the event exist then <IEventInstance> will be returned, else <null> will be returned.]]></returns>
        public IEventInstance LoadEvent(int dwEmpId, int dwEventDef, DateTime dataOd, DateTime dateDo)
        {
            if (this.eventMgr != null)
            {
                ((IEventMgrUnsafe)this.eventMgr).AddEventDef(dwEventDef);
                ((IEventMgrUnsafe)this.eventMgr).SetCalendar(dwEmpId);
                ((IEventMgrUnsafe)this.eventMgr).LoadEvents(dataOd, dateDo);
                for (int i = 0; i < ((IEventMgrUnsafe)this.eventMgr).GetCount(); i++)
                {
                    IEventInstance instance = ((IEventMgrUnsafe)this.eventMgr).GetAt(i);

                    // The match needs exact equality of both dates, time of day included.
                    // Overlapping events with other bounds are not returned.
                    if (instance.DataOd.HasValue && instance.DataOd.Equals(dataOd) && instance.DataDo.HasValue && instance.DataDo.Equals(dateDo))
                    {
                        return instance;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// This method load hourly event insted of introduction of measures which return <see cref="IEventInstance"/>.
        /// The existence of the event can be tested because it is defined in the date space
        /// </summary>
        /// <param name="dwEmpId"> Employee ID </param>
        /// <param name="dwEventDef">Any positive number identifying the definition of the event 
        /// <returns>
        /// Defined in <see cref="C1060Constants"/>.
        /// Returned value of the </returns>
        /// .</param>
        /// <param name="timeFrom"> Beginning of the event </param>
        /// <param name="timeTo"> End of the event </param>
        /// <returns>
        /// <![CDATA[If the event exist then <IEventInstance> will be returned, else <null> will be returned.]]></returns>
        public IEventInstance LoadHourlyEvent(int dwEmpId, int dwEventDef, DateTime timeFrom, DateTime timeTo)
        {
            if (this.eventMgr != null)
            {
                ((IEventMgrUnsafe)this.eventMgr).AddEventDef(dwEventDef);
                ((IEventMgrUnsafe)this.eventMgr).SetCalendar(dwEmpId);
                ((IEventMgrUnsafe)this.eventMgr).LoadEvents(timeFrom, timeTo);
                for (int i = 0; i < ((IEventMgrUnsafe)this.eventMgr).GetCount(); i++)
                {
                    var instance = ((IEventMgrUnsafe)this.eventMgr).GetAt(i);

                    if (instance.GodzinaOd == timeFrom.Hour && instance.MinutaOd == timeFrom.Minute && instance.GodzinaDo == timeTo.Hour && instance.MinutaDo == timeTo.Minute)
                    {
                        return instance;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Get number of full working days.
        /// </summary>
        /// <param name="dwEmpId">Id of employee.</param>
        /// <param name="dataOd">StartDate, no time taken into account.</param>
        /// <param name="dateDo">EndDate, no time taken into account.</param>
        /// <returns><paramref name="dataOd"/> and <paramref name="dateDo"/> (both inclusive) minus all weekends.</returns>
        public int GetNumberOfWorkDays(int dwEmpId, DateTime dataOd, DateTime dateDo)
        {
            if (this.eventMgr != null)
            {
                IInfoDni dayInfo = null;
                ((IEventMgrUnsafe)this.eventMgr).NumberOfDaysExt(ref dayInfo, dwEmpId, dataOd, dateDo);
                // A null day info gives zero working days instead of an exception.
                return dayInfo == null ? 0 : ((IInfoDniUnsafe)dayInfo).Robocze;
            }

            return 0;
        }

        /// <summary>
        /// Get number of hours worked in given period.
        /// </summary>
        /// <param name="dwEmpId">Id of employee.</param>
        /// <param name="dataOd">Start.</param>
        /// <param name="dateDo">End.</param>
        /// <returns>Number of working hours in <paramref name="dataOd"/> and <paramref name="dateDo"/> (both Inclusive) timespan.
        /// Minutes are transformed the following way 45 mins = 0.75 hours.</returns>
        public double GetWorkHours(int dwEmpId, DateTime dataOd, DateTime dateDo) => ((IEventMgrUnsafe)this.eventMgr)?.Godziny_pracy_w_okresie(dwEmpId, dataOd, dateDo) ?? 0;

        /// <summary>
        /// Get event by id.
        /// </summary>
        /// <param name="eventId">Id of event.</param>
        /// <param name="instance">Instance of event.</param>
        /// <returns>True if event were succesfully find in data base filtered by id.</returns>
        public bool GetEventById(long eventId, out IEventInstance instance)
        {
            instance = null;
            // instance is set to null first so it is defined even when the manager is missing.
            return this.eventMgr != null && ((IEventMgrUnsafe)this.eventMgr).GetEventById(out instance, eventId);
        }

        /// <summary>
        /// Check permissions to save concrete event.
        /// </summary>
        /// <param name="eventId">Id of event.</param>
        /// <returns>True if logged user has permissions to save event.</returns>
        public bool HasPermissionToSaveEvent(int eventId) => this.eventMgr != null && ((IEventMgrUnsafe)this.eventMgr).HasPermissionToSaveEvent(eventId);

        /// <summary>
        /// Check permissions to execute concrete event.
        /// </summary>
        /// <param name="eventId">Id of event.</param>
        /// <returns>True if logged user has permissions to execute event.</returns>
        public bool HasPermissionToExecuteEvent(int eventId) => this.eventMgr != null && ((IEventMgrUnsafe)this.eventMgr).HasPermissionToExecuteEvent(eventId);

        /// <summary>
        /// Check general permissions to save events.
        /// </summary>
        /// <returns>True if logged user has permissions to save events.</returns>
        public bool HasPermissionToSaveEvents() => this.eventMgr != null && ((IEventMgrUnsafe)this.eventMgr).HasPermissionToSaveEvents();

        /// <summary>
        /// Check general permissions to execution events.
        /// </summary>
        /// <returns>True if logged user has permissions to execute events.</returns>
        public bool HasPermissionToExecuteEvents() => this.eventMgr != null && ((IEventMgrUnsafe)this.eventMgr).HasPermissionToExecuteEvents();

        /// <summary>
        /// Delete event from data base. Executed actions are discarded as well.<br/>
        /// Use this method if event is created in <paramref name="AbsenceRegistration"/> window and you want to delete an event.
        /// </summary>
        /// <param name="eventInstance">Description for <see cref="IEventInstance"/>.</param>
        /// <returns>True if deletion succeeds.</returns>
        public bool RemoveEvent(IEventInstance eventInstance)
            => this.eventMgr != null && eventInstance != null && ((IEventMgrUnsafe)this.eventMgr).RemoveEvent(eventInstance.IdInst);

        /// <summary>
        /// Delete event from data base. Executed actions are discarded as well.<br/>
        /// Use this method if event is created in <paramref name="AbsenceRegistration"/> window and you want to delete an event.
        /// </summary>
        /// <param name="instanceId">Description for Id of event .</param>
        /// <returns>True if deletion succeeds.</returns>
        public bool RemoveEvent(long instanceId)
            => this.eventMgr != null && instanceId > 0 && ((IEventMgrUnsafe)this.eventMgr).RemoveEvent(instanceId);

        /// <summary>
        /// Delete event from data base. Executed actions are discarded as well. Changes connected with this event in other event windows also will be discarded.<br/>
        /// Use this method if event is created in <paramref name="AbsenceRegistration"/> window and you want to delete an event.
        /// </summary>
        /// <param name="eventInstance">Description for <see cref="IEventInstance"/>.</param>
        /// <returns>True if deletion succeeds.</returns>
        public bool RemoveEventWithScope(IEventInstance eventInstance)
            => this.eventMgr != null && eventInstance != null && ((IEventMgrUnsafe)this.eventMgr).RemoveEventWithScope(eventInstance.IdInst);

        /// <summary>
        /// Update event. Changes made in other event windows will be also saved
        /// </summary>
        /// <param name="eventInstance">Instance of the event obtained with <see cref="GetEventById"/> or <see cref="SaveEvent"/></param>
        /// <param name="newBegin">New event begin</param>
        /// <param name="newEnd">New event end</param>
        /// <param name="errorMessagesToSkip"> Method skips errors in stored procedures whose there is the same chain.</param>
        /// <returns>True if update has been succeeded.</returns>
        public bool UpdateEvent(IEventInstance eventInstance, DateTime newBegin, DateTime newEnd, List<int> errorMessagesToSkip = null)
        {
            if (this.eventMgr != null && eventInstance != null)
            {
                // The instance is changed in place before saving. If UpdateEvent returns false,
                // the caller's object still holds the new dates.
                eventInstance.DataOd = newBegin;
                eventInstance.DataDo = newEnd;
                return ((IEventMgrUnsafe)this.eventMgr).UpdateEvent(eventInstance, errorMessagesToSkip);
            }

            return false;
        }

        /// <summary>
        /// Update event. Changes made in other event windows will be also saved
        /// </summary>
        /// <param name="eventInstance">Instance of the event obtained with <see cref="GetEventById"/> or <see cref="SaveEvent"/></param>
        /// <param name="newBegin">New event begin</param>
        /// <param name="newEnd">New event end</param>
        /// <param name="errorMessagesToSkip"> Method skips errors in stored procedures whose there is the same chain.</param>
        /// <returns>True if update has been succeeded.</returns>
        public bool UpdateEventWithScope(IEventInstance eventInstance, DateTime newBegin, DateTime newEnd, List<int> errorMessagesToSkip = null)
        {
            if (this.eventMgr != null && eventInstance != null)
            {
                eventInstance.DataOd = newBegin;
                eventInstance.DataDo = newEnd;
                return ((IEventMgrUnsafe)this.eventMgr).UpdateEventWithScope(eventInstance, errorMessagesToSkip);
            }

            return false;
        }

        /// <summary>
        /// Update event. Changes made in other event windows will be also saved
        /// </summary>
        /// <param name="eventInstance">Instance of the event obtained with <see cref="GetEventById"/> or <see cref="SaveEvent"/></param>
        /// <param name="newBegin">New event begin</param>
        /// <param name="newEnd">New event end</param>
        /// <param name="errorMessagesToSkip">Method skips errors in stored procedures whose there is the same chain.</param>
        /// <returns>True if update has been succeeded.</returns>
        public bool UpdateHourlyEvent(IEventInstance eventInstance, DateTime newBegin, DateTime newEnd, List<int> errorMessagesToSkip = null)
        {
            if (this.eventMgr != null && eventInstance != null)
            {
                // Hours and minutes are set as well as the dates, because LoadHourlyEvent matches
                // hourly events only on those fields. Seconds are dropped.
                eventInstance.DataOd = newBegin;
                eventInstance.DataDo = newEnd;
                eventInstance.GodzinaOd = newBegin.Hour;
                eventInstance.GodzinaDo = newEnd.Hour;
                eventInstance.MinutaOd = newBegin.Minute;
                eventInstance.MinutaDo = newEnd.Minute;
                return ((IEventMgrUnsafe)this.eventMgr).UpdateEvent(eventInstance, errorMessagesToSkip);
            }

            return false;
        }

        /// <summary>
        /// Check whether you have the right to delete an event. 
        /// </summary>
        /// <param name="instanceId">Id of event.</param>
        /// <param name="errorMsg">Content will be returned in the event shall not be deleted.</param>
        /// <param name="errorCode">Code prepared for identification of errors.</param>
        /// <returns>True when removal is allowed, false then. </returns>
        public bool CanRemoveEvent(long instanceId, out string errorMsg, out AbsenceRegistrationEnums.EventErrorCode errorCode)
        {
            errorMsg = null;
            errorCode = AbsenceRegistrationEnums.EventErrorCode.ERROR_IEV_OK;
            // Ids of zero or below are refused without asking the manager; errorCode then stays
            // ERROR_IEV_OK.
            if (this.eventMgr != null && instanceId > 0)
            {
                // A zero result means removal is allowed; errorMsg is filled by the manager
                // otherwise.
                var result = ((IEventMgrUnsafe)this.eventMgr).CanRemoveEvent(instanceId, ref errorMsg);
                if (Enum.TryParse(result.ToString(), out AbsenceRegistrationEnums.EventErrorCode errorResult))
                {
                    errorCode = errorResult;
                }

                return result == 0;
            }

            return false;
        }

        /// <summary>
        /// Check if the operation with the selected time interval of the event is possible.
        /// </summary>
        /// <param name="eventInstance">Instance of event.</param>
        /// <param name="newBegin">New date of beginning of the event for verification</param>
        /// <param name="newEnd">New date of end of the event for verification</param>
        /// <param name="errorMsg">Null in the event passes all restrictions</param>
        /// <param name="warningMsg">Warrning message</param>
        /// <param name="errorCode">Code prepared for identificatin of errors</param>
        /// <param name="conflictedEventIds">List of ids of conflicted events</param>
        /// <param name="skipEventDef">Any positive number identifying definition of the event. This event definition's actions will be skiped</param>
        /// <param name="skipEventInst">Any positive number identifying instance of the event. This event instance will be skiped</param>
        /// <returns></returns>
        public bool CanUpdateEvent(
            IEventInstance eventInstance,
            DateTime newBegin,
            DateTime newEnd,
            out string errorMsg,
            out string warningMsg,
            out AbsenceRegistrationEnums.EventErrorCode errorCode,
            out List<int> conflictedEventIds,
            List<int> skipEventDef = null,
            List<int> skipEventInst = null)
        {
            errorMsg = null;
            warningMsg = null;
            conflictedEventIds = null;
            errorCode = AbsenceRegistrationEnums.EventErrorCode.ERROR_IEV_OK;
            if (this.eventMgr != null && eventInstance != null)
            {
                // The instance is changed only for the check. Its original dates are put back
                // before returning, so the caller's object ends up as it was. An exception from
                // CanUpdateEvent would skip the restore and leave the new dates set.
                var dateOld = eventInstance.DataOd;
                var dateDoOld = eventInstance.DataDo;

                eventInstance.DataOd = newBegin;
                eventInstance.DataDo = newEnd;
                var result = ((IEventMgrUnsafe)this.eventMgr).CanUpdateEvent(eventInstance, ref errorMsg, ref warningMsg, ref conflictedEventIds, skipEventDef, skipEventInst);
                if (Enum.TryParse(result.ToString(), out AbsenceRegistrationEnums.EventErrorCode errorResult))
                {
                    errorCode = errorResult;
                }

                eventInstance.DataOd = dateOld;
                eventInstance.DataDo = dateDoOld;

                return result == 0;
            }

            return false;
        }

        /// <summary>
        /// <para>Check if the hourly event can be updated with new date boundaries.</para>
        /// </summary>
        /// <param name="eventInstance">instance of the event.</param>
        /// <param name="newBegin">Begin date of the event.</param>
        /// <param name="newEnd">End date of the event.</param>
        /// <param name="errorMsg">Null in the event passes all restrictions.</param>
        /// <param name="warningMsg">Warning message</param>
        /// <param name="errorCode">Code prepared for identificatin of errors.</param>
        /// <param name="conflictedEventIds">List of ids of conflicted events</param>
        /// <param name="skipEventDef">Any positive number identifying definition of the event. This event definition's actions will be skiped.</param>
        /// <returns></returns>
        public bool CanUpdateHourlyEvent(
            IEventInstance eventInstance,
            DateTime newBegin,
            DateTime newEnd,
            out string errorMsg,
            out string warningMsg,
            out AbsenceRegistrationEnums.EventErrorCode errorCode,
            out List<int> conflictedEventIds,
            List<int> skipEventDef = null)
        {
            errorMsg = null;
            warningMsg = null;
            conflictedEventIds = null;
            errorCode = AbsenceRegistrationEnums.EventErrorCode.ERROR_IEV_OK;
            if (this.eventMgr != null && eventInstance != null)
            {
                // All six date and time fields are saved so the hourly check can be made on the
                // caller's instance and then undone. An exception thrown in between leaves the
                // instance changed.
                var dateOld = eventInstance.DataOd;
                var dateDoOld = eventInstance.DataDo;
                var hourOldOd = eventInstance.GodzinaOd;
                var hourOldDo = eventInstance.GodzinaDo;
                var minuteOldOd = eventInstance.MinutaOd;
                var minuteOldDo = eventInstance.MinutaDo;

                eventInstance.DataOd = newBegin;
                eventInstance.DataDo = newEnd;
                eventInstance.GodzinaOd = newBegin.Hour;
                eventInstance.GodzinaDo = newEnd.Hour;
                eventInstance.MinutaOd = newBegin.Minute;
                eventInstance.MinutaDo = newEnd.Minute;
                // Instance skipping is not offered for hourly events, so null is always passed.
                var result = ((IEventMgrUnsafe)this.eventMgr).CanUpdateEvent(eventInstance, ref errorMsg, ref warningMsg, ref conflictedEventIds, skipEventDef, null);
                if (Enum.TryParse(result.ToString(), out AbsenceRegistrationEnums.EventErrorCode errorResult))
                {
                    errorCode = errorResult;
                }

                eventInstance.DataOd = dateOld;
                eventInstance.DataDo = dateDoOld;
                eventInstance.GodzinaOd = hourOldOd;
                eventInstance.GodzinaDo = hourOldDo;
                eventInstance.MinutaOd = minuteOldOd;
                eventInstance.MinutaDo = minuteOldDo;

                return result == 0;
            }

            return false;
        }

        /// <summary>
        /// Method to set unactive concret actions.
        /// </summary>
        /// <param name="instance">Description of event.</param>
        /// <param name="actionNamesToSet">List of action names.</param>
        /// <returns>True if set unactive succeeded, false when parameters <paramref name="instance"/> or <paramref name="actionNamesToSet"/> is null.</returns>
        public bool SetUnactiveAction(IEventInstance instance, List<string> actionNamesToSet)
                => this.eventMgr != null && ((IEventMgrUnsafe)this.eventMgr).SetUnactiveAction(instance, actionNamesToSet);

        /// <summary>
        /// <para>Returns Begin and End dates of the control in which you are able to parametrize the event, taking into 
        /// account the configuration of packages and transfers.<br></br></para>
        /// </summary>
        /// <param name="instances">Instances of the events obtained with <see cref="GetEventById"/> or <see cref="SaveEvent"/>.</param>
        /// <param name="empId">Employee ID.</param>
        /// <returns></returns>
        public DateConstraints GetDatesConstraints(IEventInstance[] instances, int empId)
        {
            // The active period is read before any branch, so it is filled in on every return
            // path.
            var activePeriod = ((IPeriodMgrUnsafe)this.periodMgr).GetActivePeriod();

            // Employee id 0 gets both flags true and both limits at DateTime.MinValue; only the
            // active period is filled in.
            if (empId == 0)
            {
                return new DateConstraints(true, true, DateTime.MinValue, DateTime.MinValue, activePeriod);
            }

            // Always to begin day constrain
            var minimalDate = ((IPeriodMgrUnsafe)this.periodMgr).FirstDayPossibleOperateOnEmployee(empId);

            // New instance
            if (instances == null || !instances.Any())
            {
                // The MinValue guard keeps AddMonths(-1) from throwing ArgumentOutOfRangeException
                // when no lower bound exists. Example: 1 Mar moves to 1 Feb.
                if (minimalDate > DateTime.MinValue)
                {
                    minimalDate = minimalDate.AddMonths(-1);
                }
            }

            // New instances return here with the same shifted date as both begin and end limit.
            if (instances == null || !instances.Any())
            {
                return new DateConstraints(true, true, minimalDate, minimalDate, activePeriod);
            }

            // Instance edit
            if (minimalDate > DateTime.MinValue)
            {
                minimalDate = minimalDate.AddMonths(-1);
            }

            // OrderBy keeps instances with a null DataOd, so First with a predicate skips them. It
            // throws InvalidOperationException when no instance has a begin date.
            var firstInstance = instances.OrderBy(x => x.DataOd).First(x => x.DataOd.HasValue);
            // Null DataDo values sort first and are skipped by the Last predicate, so the latest
            // non-null end wins. It throws when no instance has an end date.
            var lastInstance = instances.OrderBy(x => x.DataDo).Last(x => x.DataDo.HasValue);
            var minDate = firstInstance.DataOd.Value;
            var maxDate = lastInstance.DataDo.Value;
            var isLastDayOfMonth = maxDate.Day == DateTime.DaysInMonth(maxDate.Year, maxDate.Month);
            // Despite its name, this holds true when the day one month after maxDate is neither
            // closed nor locked, since IsDayActive negates IsDayClosedOrLocked.
            var isNextMonthClosed = this.IsDayActive(maxDate.AddMonths(1), empId);
            var isBeginInstanceSettlementInActivePeriod = this.IsInstanceSettelmentInActivePeriod(firstInstance, empId, false);
            // The end counts as editable when the last instance's settlement date is open, or when
            // maxDate is the last day of its month and the same day a month later is open.
            // Example: maxDate 31 Jan, with 28 Feb open, makes this true even if January is
            // closed.
            var isEndInstanceSettlementInActivePeriod = this.IsInstanceSettelmentInActivePeriod(lastInstance, empId, true) || (isLastDayOfMonth && isNextMonthClosed);

            // Last day of the month holding the earliest begin. Example: minDate 14 Feb 2023 gives
            // 1 Feb, then 1 Mar, then 28 Feb 2023.
            var lastDateOfBeginMonth = new DateTime(minDate.Year, minDate.Month, 1).AddMonths(1).AddDays(-1);
            // With an open begin settlement the end limit equals the begin limit; otherwise the
            // end may not precede the later of minimalDate and the end of the begin month.
            var maxInstEndDate = isBeginInstanceSettlementInActivePeriod ? minimalDate : new[] { minimalDate, lastDateOfBeginMonth }.Max();
            // DateTime.MinValue marks a boundary that is not constrained because its period is
            // closed or locked; the DateConstraints flags carry the same decision.
            var maxEndDate = isEndInstanceSettlementInActivePeriod ? maxInstEndDate : DateTime.MinValue;
            var maxBeginDate = isBeginInstanceSettlementInActivePeriod ? minimalDate : DateTime.MinValue;
            return new DateConstraints(isBeginInstanceSettlementInActivePeriod, isEndInstanceSettlementInActivePeriod, maxBeginDate, maxEndDate, activePeriod);
        }

        /// <summary>
        /// <para>Returns whether day is active(not closed and not locked).</para>
        /// </summary>
        /// <param name="date">Tested date</param>
        /// <param name="empId">Employee ID </param>
        /// <returns></returns>
        public bool IsDayEnabled(DateTime date, int empId) => !((IPeriodMgrUnsafe)this.periodMgr).IsDayClosedOrLocked(empId, date);

        /// <summary>
        /// Gets whether the module event is in the current period or not.
        /// </summary>
        /// <param name="instance">Instance of the event obtained with <see cref="GetEventById"/> or <see cref="SaveEvent"/>.</param>
        /// <param name="empId">Emplyee ID.</param>
        /// <param name="isLastInstance">Whether the event is the last in the continuous row.</param>
        /// <returns>TRUE if event's begin and end dates are in the same opened period, otherwise return FALSE.</returns>
        public bool IsInstanceSettelmentInActivePeriod(IEventInstance instance, int empId, bool isLastInstance)
        {
            // An instance flagged as saved in a closed period is always judged by the day one
            // month after its begin, whatever isLastInstance says. Otherwise the end date is used
            // for the last instance of a run and the begin date for any other. DataOd or DataDo
            // must have a value on the path taken, or Value throws.
            var checkingDate = this.IsSavedInClosedPeriod(instance)
                        ? instance.DataOd.Value.AddMonths(1)
                        : isLastInstance ? instance.DataDo.Value : instance.DataOd.Value;

            return !((IPeriodMgrUnsafe)this.periodMgr).IsDayClosedOrLocked(empId, checkingDate);
        }

        /// <summary>
        /// Get name of absence by checking name in AbsenceMappings.EventsIds or EventDefMgr database request.
        /// </summary>
        /// <param name="eventDefId">Id of event definition</param>
        /// <returns>Name of absence if it is defined in AbsenceMappings.EventsIds, or event definition returned from database mapped for <paramref name="eventDefId"/> id.</returns>
        public string GetAbsenceName(long eventDefId)
        {
            // A name found in the local mapping wins over the database name. FirstOrDefault on a
            // dictionary gives a default pair whose string Key is null when no value matches, and
            // that null lets the lookup fall through to the definition manager.
            var absenceName = AbsenceMappings.EventsIds.FirstOrDefault(x => x.Value == (int)eventDefId).Key;

            // This returns null when the definition is not found.
            return absenceName ?? ((IEventDefMgrUnsafe)this.eventDefMgr).GetEventById(eventDefId)?.Nazwa;
        }

        /// <summary>
        ///  Returns whether the day is active(not closed and not locked).
        /// </summary>
        /// <param name="date">Processing day.</param>
        /// <param name="empId">Id of employee.</param>
        /// <returns>True if day is active, false otherwise /></returns>
        private bool IsDayActive(DateTime date, int empId) => !((IPeriodMgrUnsafe)this.periodMgr).IsDayClosedOrLocked(empId, date);

        /// <summary>
        /// Parses the day instance of <see cref="IEventInstance" /> if was saved in closed period.
        /// </summary>
        /// <param name="instance">Instance of event to parse.</param>
        /// <returns>TRUE if event before saving was reported in closed period, FALSE otherwise.</returns>
        private bool IsSavedInClosedPeriod(IEventInstance instance) => (instance.Flagi2 & 0x2000) == 0x2000;
    }
}
