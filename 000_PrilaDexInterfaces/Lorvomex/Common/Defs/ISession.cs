namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// A session of the common server.
    /// </summary>
    public interface ISession
    {
        int SessionId { get; }
    }
}
