using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.Interfaces.Absence
{
    /// <summary>
    /// Extra data kept for event instances (absences): HR attribute values tied to an instance,
    /// the instance's type, and links between instances registered together.
    /// </summary>
    public interface IAbsenceStatesRepo
    {
        /// <summary>
        /// Stores the value as text for the instance's HR attribute, replacing an earlier one.
        /// </summary>
        bool SaveRelatedHrData(int instanceId, int compId, int attribId, object value);

        IAbsenceStates ReadRelatedHrDataOrNull(int instanceId, int compId, int attribId);

        bool SaveEventType(int instanceId, int typeEvent);

        IAbsenceStates ReadTypeEvent(int instanceId);

        bool SaveInstancesLinkages(int[] instanceIds);

        IEnumerable<int> ReadLinkedInstances(int instanceId);

        bool RemoveLinkedInstances(int instanceId);
    }
}
