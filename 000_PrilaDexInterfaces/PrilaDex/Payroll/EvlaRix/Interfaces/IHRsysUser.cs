/*
 * An HR service user: its identifier plus a settable timestamp text.
 */
namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface IHRsysUser : IHRsysUserIdentifier
    {
        string Timestamp { get; set; }
    }
}
