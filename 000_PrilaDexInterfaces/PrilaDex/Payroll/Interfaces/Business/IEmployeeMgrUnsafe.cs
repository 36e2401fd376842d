namespace PrilaDex.Payroll.Interfaces.Business
{
    public interface IEmployeeMgrUnsafe
    {
        /// <summary>
        /// Creates an employee from the identification data; null when he could not be created.
        /// </summary>
        IEmplData AddEmployee(IEmplData empData);
    }
}
