// Stands in for the database table of PPK participants (IPpkParticipantRepository): one row per
// employee kept in memory.
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace Stubs.Host
{
    public class PpkParticipantRepository : IPpkParticipantRepository
    {
        public List<IPpkParticipant> Rows { get; } = new List<IPpkParticipant>();

        public List<IPpkParticipant> GetAllPpkParticipant(ParticipantStatusType status)
        {
            return Rows.Where(x => x.Status == status).ToList();
        }

        public List<IPpkParticipant> GetPpkParticipantByEmployeeListId(List<int> employeeIds)
        {
            return Rows.Where(x => employeeIds.Contains(x.EmployeeId)).ToList();
        }

        public List<IPpkParticipant> GetPpkParticipantToCheckIdPPKExist()
        {
            return Rows.ToList();
        }

        public IPpkParticipant GetPpkParticipantByEmployeeId(int employeeId)
        {
            return Rows.FirstOrDefault(x => x.EmployeeId == employeeId);
        }

        public bool SavePpkParticipant(IPpkParticipant participant, int employeeId)
        {
            Rows.RemoveAll(x => x.EmployeeId == employeeId);
            participant.EmployeeId = employeeId;
            Rows.Add(participant);
            return true;
        }
    }
}
