using System;

namespace PrilaDex.Payroll.Interfaces.Enums
{
    /// <summary>
    /// Flags kept on an employee's record.
    /// </summary>
    [Flags]
    public enum EmployeeFlagsEnum
    {
        PersonalFilesExist = 1
    }
}
