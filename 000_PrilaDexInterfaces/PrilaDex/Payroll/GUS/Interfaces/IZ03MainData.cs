/*
 * Company figures of the Z-03 statement; declares no members.
 */
namespace PrilaDex.Payroll.GUS.Interfaces
{
    public interface IZ03MainData
    {
    }
}
