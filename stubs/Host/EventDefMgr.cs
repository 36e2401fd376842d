// Stands in for the native program's event definitions (IEventDefMgr): it answers from the
// definitions the test or run sets, by id.
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class EventDefMgr : IEventDefMgr, IEventDefMgrUnsafe
    {
        public Dictionary<long, string> Names { get; } = new Dictionary<long, string>();

        /// <summary>
        /// Ids of the definitions that start a transaction, as the test or run sets them.
        /// </summary>
        public List<int> StartTransactionIds { get; } = new List<int>();

        /// <summary>
        /// Absence definitions by category id, as the test or run sets them.
        /// </summary>
        public Dictionary<int, List<EventDefAbsenceSetting>> AbsenceSettings { get; } = new Dictionary<int, List<EventDefAbsenceSetting>>();

        public List<EventDefAbsenceSetting> GetAbsenceSettingForCategory(int categoryId)
        {
            return AbsenceSettings.TryGetValue(categoryId, out var settings) ? settings : new List<EventDefAbsenceSetting>();
        }

        public List<int> GetEventDefStartTransaction()
        {
            return StartTransactionIds;
        }

        public IEventDef GetEventById(long eventDefId)
        {
            return Names.TryGetValue(eventDefId, out var name) ? new EventDef(name) : null;
        }

        private class EventDef : IEventDef
        {
            public EventDef(string name)
            {
                Nazwa = name;
            }

            public string Nazwa { get; }
        }
    }
}
