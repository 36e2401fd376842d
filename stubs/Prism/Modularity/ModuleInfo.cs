// Stands in for Prism's module loading (Microsoft.Practices.Prism.Modularity).
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// What the catalog knows of one module: its name, its type (assembly-qualified), the
    /// location of its assembly and the names of the modules it depends on.
    /// </summary>
    [Serializable]
    public class ModuleInfo
    {
        public string ModuleName { get; set; }

        public string ModuleType { get; set; }

        public string Ref { get; set; }

        public Collection<string> DependsOn { get; set; } = new Collection<string>();
    }
}
