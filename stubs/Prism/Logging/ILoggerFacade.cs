// Stands in for Prism's logging (Microsoft.Practices.Prism.Logging).
namespace Microsoft.Practices.Prism.Logging
{
    /// <summary>
    /// The logger the shell hands to the module loader.
    /// </summary>
    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }
}
