/*
 * Keeps the three values from the provider's last change event and tells bindings to refresh them.
 * Before the first event, all three read zero.
 */
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.FK.ManagedExtensions.Interfaces;

namespace PrilaDex.FK.ManagedExtensions.Components
{
    /// <summary>
    /// Status-bar item with the state of the document-exchange connection, as the provider last
    /// reported it.
    /// </summary>
    public class SageConnectStateItemComponent : ViewModelBase
    {
        public SageConnectStateItemComponent(ISageConnectStateProvider stateProvider)
        {
            stateProvider.SageConnectStateChanged += OnStateChanged;
        }

        public ushort ConnectionStatus { get; private set; }

        public ushort ProcessStatus { get; private set; }

        public ushort DocumentCounter { get; private set; }

        private void OnStateChanged(ushort connectionStatus, ushort processStatus, ushort documentCounter)
        {
            ConnectionStatus = connectionStatus;
            ProcessStatus = processStatus;
            DocumentCounter = documentCounter;
            // Passing null instead of the three names reports that every property changed, so one
            // notification refreshes all bindings.
            OnPropertyChanged(null);
        }
    }
}
