using System;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// One employee's PPK state at ActiveDate as four separate bool flags; nothing in the type
    /// stops several being set at once.
    /// </summary>
    public interface IPPKParticipantDateStatus
    {
        DateTime ActiveDate { get; set; }

        int EmployeeId { get; set; }

        bool Active { get; set; }

        bool Denided { get; set; }

        bool Fired { get; set; }

        bool Registered { get; set; }
    }
}
