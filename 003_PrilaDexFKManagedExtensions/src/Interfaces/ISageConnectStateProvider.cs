/*
 * Declares a connection state provider that exposes company and user strings and an event carrying
 * three ushort status values. It also declares the SqlServerType enum that ICompanyStateProvider
 * takes.
 */
namespace PrilaDex.FK.ManagedExtensions.Interfaces
{
    public delegate void SageConnectStateChangedDelegate(
        ushort connectionStatus,
        ushort processStatus,
        ushort documentCounter);

    public interface ISageConnectStateProvider
    {
        string sdCompany { get; }
        string sdUser { get; }
        event SageConnectStateChangedDelegate SageConnectStateChanged;
    }

    public enum SqlServerType
    {
        LowEnd,
        HighEnd,
        Any
    }
}
