using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native program's calendar events of employees.
    /// </summary>
    public interface IEventMgr
    {
        /// <summary>
        /// Adds an event of the definition to the employee's calendar; gives its IEventDescription.
        /// </summary>
        object AddEvent(int empId, int eventDefinitionId, DateTime dateFrom, DateTime dateTo, object eventData);

        /// <summary>
        /// Sets the employee whose calendar LoadEvents reads.
        /// </summary>
        void SetCalendar(int empId);

        /// <summary>
        /// Adds a definition to those LoadEvents reads.
        /// </summary>
        void AddEventDef(long eventDefId);

        void LoadEvents(DateTime dateFrom, DateTime dateTo);

        int GetEventActionCount(int instanceId);

        IEventAction GetEventAction(int instanceId, int index);

        /// <summary>
        /// Number of the events LoadEvents read; GetAt gives each.
        /// </summary>
        int GetCount();

        IEventInstance GetAt(int index);

        /// <summary>
        /// Adds an event of the definition to the employee's calendar; null when it is refused.
        /// </summary>
        IEventInstance AddEvent(int empId, int eventDefId, DateTime dateFrom, DateTime dateTo, List<int> errorMessagesToSkip);

        bool RemoveEvent(long instanceId);

        /// <summary>
        /// Executes the event's actions (realises the event).
        /// </summary>
        bool ExecutActions(IEventInstance instance, bool withWindows);

        /// <summary>
        /// Switches off the event's actions of the given names.
        /// </summary>
        bool SetUnactiveAction(IEventInstance instance, List<string> actionNames);
    }
}
