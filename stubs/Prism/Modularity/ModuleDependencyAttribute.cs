// Stands in for Prism's module loading (Microsoft.Practices.Prism.Modularity).
using System;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// Names a module that must be initialized before the attributed one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(string moduleName)
        {
            ModuleName = moduleName;
        }

        public string ModuleName { get; }
    }
}
