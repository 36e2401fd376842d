// Stands in for Prism's event aggregator (Microsoft.Practices.Prism.Events).
using System.Threading;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Lets the aggregator hand its UI synchronization context to the events it creates.
    /// </summary>
    internal interface IUIContextAware
    {
        SynchronizationContext UIContext { set; }
    }
}
