namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// The signed header of a request or reply.
    /// </summary>
    public interface IAutorizationHeader
    {
        string ProjectCode { get; }

        string AuthorizationHash { get; }

        string RequestId { get; }

        string MessageTime { get; }
    }
}
