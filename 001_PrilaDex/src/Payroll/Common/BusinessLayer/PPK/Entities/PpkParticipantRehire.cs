/*
 * Records an employee by EmployeeId, which the only constructor requires. Id, ModifiedBy and
 * ModifiedDate stay at their defaults until they are set.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities
{
    public class PpkParticipantRehire : IPpkParticipantRehire
    {
        public PpkParticipantRehire(int employeeId)
        {
            EmployeeId = employeeId;           
        }
        public int Id { get; set; }
        public int EmployeeId { get; set; }
        public int ModifiedBy { get; set; }
        public System.DateTime ModifiedDate { get; set; }
    }
}
