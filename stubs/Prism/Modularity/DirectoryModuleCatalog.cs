// Stands in for Prism's module loading (Microsoft.Practices.Prism.Modularity).
using System;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// A catalog of the modules found in a directory; their assemblies are inspected in a child
    /// application domain, so they can be unloaded afterwards.
    /// </summary>
    public class DirectoryModuleCatalog : ModuleCatalog
    {
        /// <summary>
        /// A domain with the parent's base directory and evidence, for inspecting assemblies.
        /// </summary>
        protected virtual AppDomain BuildChildDomain(AppDomain parentDomain)
        {
            var setup = new AppDomainSetup { ApplicationBase = parentDomain.BaseDirectory };
            return AppDomain.CreateDomain("DiscoveryRegion", parentDomain.Evidence, setup);
        }
    }
}
