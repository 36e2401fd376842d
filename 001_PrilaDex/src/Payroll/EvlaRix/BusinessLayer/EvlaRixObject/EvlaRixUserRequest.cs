/*
 * Request body carrying an alias and an array of users typed as their interface.
 */
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject
{
    public class EvlaRixUserRequest : IHRsysUserRequest
    {
        public string Alias { get; set; }
        public IHRsysUser[] Users { get; set; }
    }
}
