/*
 * Per-employee figures of the Z-06 statement; declares no members.
 */
namespace PrilaDex.Payroll.GUS.Interfaces
{
    public interface IZ06EmployeeData
    {
    }
}
