// Stands in for the stored states of absences (IAbsenceStatesRepo): it keeps in memory the HR
// values, types and links the code saves for event instances, and answers from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PrilaDex.Payroll.Common.Interfaces.Absence;

namespace Stubs.Host
{
    public class AbsenceStatesRepo : IAbsenceStatesRepo
    {
        /// <summary>
        /// Saved HR values by (instance id, component id, attribute id).
        /// </summary>
        public Dictionary<Tuple<int, int, int>, string> RelatedHrData { get; } = new Dictionary<Tuple<int, int, int>, string>();

        public Dictionary<int, int> EventTypes { get; } = new Dictionary<int, int>();

        /// <summary>
        /// Groups of instances registered together.
        /// </summary>
        public List<int[]> Linkages { get; } = new List<int[]>();

        public bool SaveRelatedHrData(int instanceId, int compId, int attribId, object value)
        {
            RelatedHrData[Tuple.Create(instanceId, compId, attribId)] = Convert.ToString(value, CultureInfo.CurrentCulture);
            return true;
        }

        public IAbsenceStates ReadRelatedHrDataOrNull(int instanceId, int compId, int attribId)
        {
            return RelatedHrData.TryGetValue(Tuple.Create(instanceId, compId, attribId), out var value) ? new State { Value = value } : null;
        }

        public bool SaveEventType(int instanceId, int typeEvent)
        {
            EventTypes[instanceId] = typeEvent;
            return true;
        }

        public IAbsenceStates ReadTypeEvent(int instanceId)
        {
            return EventTypes.TryGetValue(instanceId, out var type) ? new State { TypeEvent = type } : null;
        }

        public bool SaveInstancesLinkages(int[] instanceIds)
        {
            Linkages.RemoveAll(l => l.Intersect(instanceIds).Any());
            Linkages.Add(instanceIds);
            return true;
        }

        public IEnumerable<int> ReadLinkedInstances(int instanceId)
        {
            return Linkages.FirstOrDefault(l => l.Contains(instanceId))?.Where(id => id != instanceId) ?? Enumerable.Empty<int>();
        }

        public bool RemoveLinkedInstances(int instanceId)
        {
            return Linkages.RemoveAll(l => l.Contains(instanceId)) > 0;
        }

        private class State : IAbsenceStates
        {
            public int? TypeEvent { get; set; }

            public string Value { get; set; }
        }
    }
}
