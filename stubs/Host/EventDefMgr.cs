// Stands in for the native program's event definitions (IEventDefMgr): it answers from the
// definitions the test or run sets, by id.
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class EventDefMgr : IEventDefMgr, IEventDefMgrUnsafe
    {
        public Dictionary<long, string> Names { get; } = new Dictionary<long, string>();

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
