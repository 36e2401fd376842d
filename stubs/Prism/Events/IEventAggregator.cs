// Stands in for Prism's event aggregator (Microsoft.Practices.Prism.Events).
namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Hands out one instance of each event type.
    /// </summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : new();
    }
}
