namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// A list of leave application batches.
    /// </summary>
    public interface IHRsysHolidayApplicationsList
    {
    }
}
