using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject
{
    /// <summary>
    /// This is the base type of EvlaRixUser, so a full user can also be used where only an identifier
    /// is needed.
    /// </summary>
    public class EvlaRixUserIdentifier : IHRsysUserIdentifier
    {
        public string Identifier { get; set; }
    }
}
