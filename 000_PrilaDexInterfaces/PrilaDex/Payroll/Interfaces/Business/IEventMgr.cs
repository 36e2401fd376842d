using System;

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
    }
}
