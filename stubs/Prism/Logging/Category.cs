// Stands in for Prism's logging (Microsoft.Practices.Prism.Logging).
namespace Microsoft.Practices.Prism.Logging
{
    /// <summary>
    /// The kind of a log entry.
    /// </summary>
    public enum Category
    {
        Exception
    }
}
