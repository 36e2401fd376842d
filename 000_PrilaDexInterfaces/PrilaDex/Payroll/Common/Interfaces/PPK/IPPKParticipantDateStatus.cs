using System;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IPPKParticipantDateStatus
    {
        DateTime ActiveDate { get; set; }

        int EmployeeId { get; set; }
    }
}
