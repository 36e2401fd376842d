/*
 * A snapshot of a PpkParticipant that implements the same interface and can be built only through
 * its copy constructor. Id, ModifiedBy and ModifiedDate are not copied, so the backup keeps its
 * own identity and audit values, which the caller sets.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities
{
    public class PpkParticipantBackup : IPpkParticipant
    {
        /// <summary>
        /// There is no parameterless constructor, so a source participant is always required. Nine
        /// fields are copied; the strings are copied as references, which is harmless since strings
        /// are immutable.
        /// </summary>
        public PpkParticipantBackup(PpkParticipant ppkParticipant)
        {
            EmployeeId = ppkParticipant.EmployeeId;
            Status = ppkParticipant.Status;
            ParticipantXml = ppkParticipant.ParticipantXml;
            RegistrationXml = ppkParticipant.RegistrationXml;
            Proc_WPL_Podst_Prac = ppkParticipant.Proc_WPL_Podst_Prac;
            Proc_WPL_Dod_Prac = ppkParticipant.Proc_WPL_Dod_Prac;
            Proc_WPL_Dod_Firma = ppkParticipant.Proc_WPL_Dod_Firma;
            Email = ppkParticipant.Email;
            Phone = ppkParticipant.Phone;
        }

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
        public string Phone { get; set; } }
}
