namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// Kind of the employee's identity document (stored as an int).
    /// </summary>
    public enum EmployeeIDType
    {
        None = 0,
        IdentityCard = 1,
    }
}
