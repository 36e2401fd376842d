using System.Collections.Generic;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// The stored PPK participants (the snapshot of what was last sent for each employee).
    /// </summary>
    public interface IPpkParticipantRepository
    {
        List<IPpkParticipant> GetAllPpkParticipant(ParticipantStatusType status);

        List<IPpkParticipant> GetPpkParticipantByEmployeeListId(List<int> employeeIds);

        List<IPpkParticipant> GetPpkParticipantToCheckIdPPKExist();

        IPpkParticipant GetPpkParticipantByEmployeeId(int employeeId);

        bool SavePpkParticipant(IPpkParticipant participant, int employeeId);
    }
}
