/*
 * Records a participant's status as of a date, using the flags Active, Registered, Denided and
 * Fired. The parameterless constructor sets the defaults: Active true and the others false. Both
 * other constructors chain to it through this(), so they keep those defaults and fill only
 * EmployeeId and ActiveDate.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities
{
    public class PPKParticipantDateStatus : IPPKParticipantDateStatus
    {
        public PPKParticipantDateStatus()
        {
            Active = true;
            Registered = false;
            Denided = false;
            Fired = false;
        }

        /// <summary>
        /// Copies only EmployeeId and ActiveDate from the source; the source's flags are not
        /// copied.
        /// </summary>
        public PPKParticipantDateStatus(IPPKParticipantDateStatus iPPKParticipantDateStatus) : this()
        {
            EmployeeId = iPPKParticipantDateStatus.EmployeeId;
            ActiveDate = iPPKParticipantDateStatus.ActiveDate;
        }

        public PPKParticipantDateStatus(SKLADKA contribution) : this()
        {
            EmployeeId = contribution.ID_KIP;

            // A culture-sensitive TryParse, unlike the exact "yyyy-MM" parse used for corrections.
            // If parsing fails, ActiveDate stays DateTime.MinValue.
            if (DateTime.TryParse(contribution.SKL_ZA_OKRES, out DateTime activeDate))
            {
                ActiveDate = activeDate;
            }
        }

        public int Id { get; set; }
        public int EmployeeId { get; set; }
        public DateTime ActiveDate { get; set; }
        public bool Active { get; set; }
        public bool Registered { get; set; }
        public bool Denided { get; set; }
        public bool Fired { get; set; }
        public int ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}
