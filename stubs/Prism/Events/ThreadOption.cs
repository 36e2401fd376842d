// Stands in for Prism's event aggregator (Microsoft.Practices.Prism.Events).
namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// The thread a subscriber is called on.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>Called on the thread that publishes.</summary>
        PublisherThread,

        /// <summary>Posted to the UI thread the aggregator was created on.</summary>
        UIThread
    }
}
