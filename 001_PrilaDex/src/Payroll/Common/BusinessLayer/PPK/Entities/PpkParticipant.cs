/*
 * A participant row for an employee: a status enum, participant and registration XML, audit
 * fields, and contact email and phone. The three Proc_WPL_ fields are strings rather than numbers,
 * so any numeric use needs parsing by the caller.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities
{
    public class PpkParticipant : IPpkParticipant
    {
        public int Id { get; set; }
        public int EmployeeId { get; set; }
        public ParticipantStatusType Status { get; set; }
        public string ParticipantXml { get; set; }
        public string RegistrationXml { get; set; }
        public int ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
        public string Proc_WPL_Podst_Prac { get; set; }
        public string Proc_WPL_Dod_Prac { get; set; }
        public string Proc_WPL_Dod_Firma { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
    }
}
