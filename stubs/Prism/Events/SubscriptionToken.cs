// Stands in for Prism's event aggregator (Microsoft.Practices.Prism.Events).
namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Names one subscription, so it can be removed again.
    /// </summary>
    public sealed class SubscriptionToken
    {
        internal SubscriptionToken()
        {
        }
    }
}
