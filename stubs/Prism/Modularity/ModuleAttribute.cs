// Stands in for Prism's module loading (Microsoft.Practices.Prism.Modularity).
using System;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// Names a module class and says whether it loads at startup or only when asked for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ModuleAttribute : Attribute
    {
        public string ModuleName { get; set; }

        public bool OnDemand { get; set; }
    }
}
