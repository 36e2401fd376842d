namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// The state of one request on the service.
    /// </summary>
    public interface IData
    {
        string RequestStatus { get; }
    }
}
