/*
 * Declares the native event manager's full call set for one employee's calendar. Callers choose
 * the employee and definitions, load events for a date range and walk them by index. They check an
 * add, update or remove with the Can* calls before doing it, and can then execute the event's
 * actions.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The full set of the native event manager's calls. The Can* calls return 0 when the event
    /// passes every restriction, else an error code.
    /// </summary>
    public interface IEventMgrUnsafe
    {
        /// <summary>
        /// SetCalendar and AddEventDef choose what LoadEvents reads, so call them first.
        /// </summary>
        void SetCalendar(int empId);

        void AddEventDef(long eventDefId);

        void LoadEvents(DateTime dateFrom, DateTime dateTo);

        void LoadEvents(DateTime dateFrom, DateTime dateTo, int mode);

        /// <summary>
        /// GetCount gives the number of loaded events, and GetAt takes an index within that count.
        /// </summary>
        int GetCount();

        IEventInstance GetAt(int index);

        /// <summary>
        /// Returns a bool and hands the instance of the given id back through out.
        /// </summary>
        bool GetEventById(out IEventInstance instance, long instanceId);

        /// <summary>
        /// The messages and the conflicting event ids are passed by ref so the call can write into
        /// them; skipEventDef passes definition ids to the check.
        /// </summary>
        int CanAddEvent(int empId, int eventDefId, DateTime dateFrom, DateTime dateTo, ref string errorMsg, ref string warningMsg, ref List<int> conflictedEventIds, List<int> skipEventDef);

        /// <summary>
        /// Hourly form: takes one day with start and end times as ITimePeriod instead of a date
        /// range.
        /// </summary>
        int CanAddEvent(int empId, int eventDefId, DateTime day, ITimePeriod timeFrom, ITimePeriod timeTo, ref string errorMsg, ref string warningMsg, ref List<int> conflictedEventIds, List<int> skipEventDef);

        /// <summary>
        /// actionWithTemplate maps int to int; IEventAction's AuxData1 holds a template id for
        /// template actions.
        /// </summary>
        int CanAddEventWithScope(int empId, int eventDefId, DateTime dateFrom, DateTime dateTo, ref string errorMsg, ref string warningMsg, ref List<int> conflictedEventIds, Dictionary<int, int> actionWithTemplate, List<int> skipEventDef);

        /// <summary>
        /// skipEventInst passes instance ids, beside the definition ids in skipEventDef.
        /// </summary>
        int CanUpdateEvent(IEventInstance instance, ref string errorMsg, ref string warningMsg, ref List<int> conflictedEventIds, List<int> skipEventDef, List<int> skipEventInst);

        int CanRemoveEvent(long instanceId, ref string errorMsg);

        IEventInstance AddEvent(int empId, int eventDefId, DateTime dateFrom, DateTime dateTo, List<int> errorMessagesToSkip);

        IEventInstance AddEvent(int empId, int eventDefId, DateTime day, ITimePeriod timeFrom, ITimePeriod timeTo, List<int> errorMessagesToSkip);

        /// <summary>
        /// Adds from an existing IEventInstance instead of a definition id and dates.
        /// </summary>
        IEventInstance AddEvent(int empId, IEventInstance instance, List<int> errorMessagesToSkip);

        IEventInstance AddEventWithScope(int empId, int eventDefId, DateTime dateFrom, DateTime dateTo, List<int> errorMessagesToSkip);

        IEventInstance AddEventWithScope(int empId, int eventDefId, DateTime dateFrom, DateTime dateTo, Dictionary<int, int> actionWithTemplate, List<int> errorMessagesToSkip);

        bool UpdateEvent(IEventInstance instance, List<int> errorMessagesToSkip);

        bool UpdateEventWithScope(IEventInstance instance, List<int> errorMessagesToSkip);

        bool RemoveEvent(long instanceId);

        bool RemoveEventWithScope(long instanceId);

        bool ExecutActions(IEventInstance instance, bool withWindows);

        /// <summary>
        /// Executes the one action given by defAction, where ExecutActions runs all of them.
        /// </summary>
        bool ExecutAction(IEventInstance instance, long defAction, bool withWindows);

        bool SetUnactiveAction(IEventInstance instance, List<string> actionNames);

        /// <summary>
        /// Permissions are checked per definition here and for events in general below.
        /// </summary>
        bool HasPermissionToSaveEvent(int eventDefId);

        bool HasPermissionToExecuteEvent(int eventDefId);

        bool HasPermissionToSaveEvents();

        bool HasPermissionToExecuteEvents();

        /// <summary>
        /// Fills dayInfo with the day counts of the employee's calendar between the dates.
        /// </summary>
        void NumberOfDays(ref IInfoDni dayInfo, int empId, DateTime dateFrom, DateTime dateTo, int mode, bool withAbsences);

        /// <summary>
        /// Fills the same IInfoDni, but without the mode and withAbsences arguments.
        /// </summary>
        void NumberOfDaysExt(ref IInfoDni dayInfo, int empId, DateTime dateFrom, DateTime dateTo);

        double Godziny_pracy_w_okresie(int empId, DateTime dateFrom, DateTime dateTo);
    }
}
