namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The shell's session with the company database; SessionId is 0 while none is open.
    /// </summary>
    public interface ISessionData
    {
        int SessionId { get; }
    }
}
