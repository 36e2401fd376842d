namespace PrilaDex.CMNLibs.Interfaces
{
    /// <summary>
    /// Run parameters of the common native libraries.
    /// </summary>
    public interface ICMNLibsRunParams
    {
        int SessionId { get; }
    }
}
