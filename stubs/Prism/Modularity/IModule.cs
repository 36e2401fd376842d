// Stands in for Prism's module loading (Microsoft.Practices.Prism.Modularity).
namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// A module the shell initializes once it is loaded.
    /// </summary>
    public interface IModule
    {
        void Initialize();
    }
}
