// Stands in for the native program's document-exchange connection state
// (ISageConnectStateProvider): it reports the state the test or run hands it.
using PrilaDex.FK.ManagedExtensions.Interfaces;

namespace Stubs.Host
{
    public class ConnectStateProvider : ISageConnectStateProvider
    {
        public string sdCompany { get; set; }

        public string sdUser { get; set; }

        public event SageConnectStateChangedDelegate SageConnectStateChanged;

        public void ReportState(ushort connectionStatus, ushort processStatus, ushort documentCounter)
        {
            SageConnectStateChanged?.Invoke(connectionStatus, processStatus, documentCounter);
        }
    }
}
