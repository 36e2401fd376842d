/*
 * One participant record per employee: email, phone, status, participant and registration XML, and
 * the two Proc_ values, which are kept as strings.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IPpkParticipant
    {
        string Email { get; set; }

        int EmployeeId { get; set; }

        string ParticipantXml { get; set; }

        string Phone { get; set; }

        string RegistrationXml { get; set; }

        ParticipantStatusType Status { get; set; }

        string Proc_WPL_Dod_Prac { get; set; }

        string Proc_WPL_Podst_Prac { get; set; }
    }
}
