namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// The leave applications of one user.
    /// </summary>
    public interface IHRsysHolidayApplicationsData
    {
    }
}
