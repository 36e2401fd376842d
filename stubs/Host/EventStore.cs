// Stands in for the native program's table of calendar events: the one store of events, working
// days, daily hours and permitted definitions that every calendar object (EventMgr) reads.
using System;
using System.Collections.Generic;

namespace Stubs.Host
{
    public class EventStore
    {
        public List<EventInstance> Events { get; } = new List<EventInstance>();

        /// <summary>
        /// Working days by employee id.
        /// </summary>
        public Dictionary<int, HashSet<DateTime>> WorkDays { get; } = new Dictionary<int, HashSet<DateTime>>();

        /// <summary>
        /// Working hours of one working day, by employee id.
        /// </summary>
        public Dictionary<int, double> DailyHours { get; } = new Dictionary<int, double>();

        /// <summary>
        /// Definitions the user may save and execute.
        /// </summary>
        public HashSet<long> Permitted { get; } = new HashSet<long>();
    }
}
