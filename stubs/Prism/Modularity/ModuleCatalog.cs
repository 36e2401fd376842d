// Stands in for Prism's module loading (Microsoft.Practices.Prism.Modularity).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// Sorts modules so that every module comes after the modules it depends on.
    /// </summary>
    public class ModuleCatalog
    {
        /// <summary>
        /// Dependency order; otherwise the order the modules come in. A dependency on a
        /// module the list does not hold (one of the shell's own) counts as met. Throws on a cycle.
        /// </summary>
        protected virtual IEnumerable<ModuleInfo> Sort(IEnumerable<ModuleInfo> modules)
        {
            var pending = modules.ToList();
            var sorted = new List<ModuleInfo>();
            var waiting = new HashSet<string>(pending.Select(m => m.ModuleName));

            while (pending.Count > 0)
            {
                var ready = pending.FirstOrDefault(m => !m.DependsOn.Any(waiting.Contains));
                if (ready == null)
                    throw new InvalidOperationException("The module dependencies form a cycle: " + string.Join(", ", pending.Select(m => m.ModuleName)));
                pending.Remove(ready);
                sorted.Add(ready);
                waiting.Remove(ready.ModuleName);
            }

            return sorted;
        }
    }
}
