namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// Reply data about one request.
    /// </summary>
    public interface IResponseData
    {
        IRequestInfo Request { get; }
    }
}
