/*
 * Identifies an HR service user by one read-only text identifier.
 */
namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface IHRsysUserIdentifier
    {
        string Identifier { get; }
    }
}
