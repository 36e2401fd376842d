/*
 * Z-03 figures for one employee; only the name is declared.
 */
namespace PrilaDex.Payroll.GUS.Interfaces
{
    public interface IZ03EmployeeData
    {
        string EmployeeName { get; set; }
    }
}
