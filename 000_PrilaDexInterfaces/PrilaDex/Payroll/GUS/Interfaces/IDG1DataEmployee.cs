/*
 * DG-1 figures for one employee, tagged with the employee's id and name.
 */
namespace PrilaDex.Payroll.GUS.Interfaces
{
    public interface IDG1DataEmployee : IDG1Data
    {
        int EmployeeId { get; set; }

        string EmployeeName { get; set; }
    }
}
