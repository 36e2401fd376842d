namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface IHRsysEmployeeDimension
    {
        /// <summary>
        /// Brings the balance into the shape the service accepts.
        /// </summary>
        void Validate();
    }
}
