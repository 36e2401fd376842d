/*
 * Request body naming an alias and the identifiers of the users to remove.
 */
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject
{
    public class EvlaRixRemoveUserRequest : IHRsysRemoveUserRequest
    {
        public string Alias { get; set; }
        public IHRsysUserIdentifier[] Users { get; set; }
    }
}
