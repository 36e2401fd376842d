// Stands in for the native program's calendar events (IEventMgr): events kept in memory,
// numbered from 1 as they are added.
using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class EventMgr : IEventMgr
    {
        public List<Event> Events { get; } = new List<Event>();

        public object AddEvent(int empId, int eventDefinitionId, DateTime dateFrom, DateTime dateTo, object eventData)
        {
            var added = new Event { IdInst = Events.Count + 1, EmpId = empId, DefinitionId = eventDefinitionId, DateFrom = dateFrom, DateTo = dateTo };
            Events.Add(added);
            return added;
        }

        public class Event : IEventDescription
        {
            public int IdInst { get; set; }

            public int EmpId { get; set; }

            public int DefinitionId { get; set; }

            public DateTime DateFrom { get; set; }

            public DateTime DateTo { get; set; }
        }
    }
}
