// Stands in for Prism's logging (Microsoft.Practices.Prism.Logging).
namespace Microsoft.Practices.Prism.Logging
{
    /// <summary>
    /// How urgent a log entry is.
    /// </summary>
    public enum Priority
    {
        High
    }
}
