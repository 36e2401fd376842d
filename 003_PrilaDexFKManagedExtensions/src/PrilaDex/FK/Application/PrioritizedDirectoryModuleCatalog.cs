/*
 * Orders Prism modules found in a directory by their dependencies first and then by a numeric
 * priority. The priority is read from a PriorityAttribute on each module type. The attributes are
 * read inside a temporary child AppDomain that is unloaded afterwards, so the module assemblies
 * loaded for that inspection are not kept in the current domain. Sort then repeatedly takes the
 * lowest-priority module among those whose dependencies have already been placed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using Microsoft.Practices.Prism.Modularity;
using PrilaDex.Common.Interfaces.Attributes;

namespace PrilaDex.FK.Application
{
    [SecurityPermission(SecurityAction.InheritanceDemand)]
    [SecurityPermission(SecurityAction.LinkDemand)]
    public class PrioritizedDirectoryModuleCatalog : DirectoryModuleCatalog
    {
        /// <summary>
        /// Creates the loader inside the child domain and gets back a proxy, so GetPriorities
        /// executes there. The finally block unloads the domain even when reading the attributes
        /// throws.
        /// </summary>
        private Dictionary<string, int> GetModulePriorities(IEnumerable<ModuleInfo> modules)
        {
            var domain = BuildChildDomain(AppDomain.CurrentDomain);

            try
            {
                var type = typeof(ModulePriorityLoader);
                // The loader's own assembly is loaded into the child domain by file path so its
                // type can be instantiated there.
                var loader = (ModulePriorityLoader)domain.CreateInstanceFrom(type.Assembly.Location, type.FullName).Unwrap();
                return loader.GetPriorities(modules);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Places each module after its dependencies, taking the lowest priority first among the
        /// modules that are ready. Modules with equal priority keep the base dependency order.
        /// </summary>
        protected override IEnumerable<ModuleInfo> Sort(IEnumerable<ModuleInfo> modules)
        {
            Dictionary<string, int> priorities = GetModulePriorities(modules);

            // The working list starts in the base dependency order. The selection loop below scans
            // it in that order, so ties are resolved in favour of whichever module the base order
            // puts first.
            var sorted = new List<ModuleInfo>(base.Sort(modules));
            // A direct dependency decides first, then priority. The result is 0 when neither
            // applies, or when a name is missing from the dictionary. For example, with A at
            // priority 10 and B at 5, 10.CompareTo(5) is 1, so B is placed before A.
            Comparison<ModuleInfo> comparison = (ModuleInfo x, ModuleInfo y) =>
            {
                string moduleName = x.ModuleName;
                string moduleName2 = y.ModuleName;

                if (x.DependsOn.Contains(moduleName2))
                {
                    return 1;
                }

                if (y.DependsOn.Contains(moduleName))
                {
                    return -1;
                }

                if (priorities.ContainsKey(moduleName) && priorities.ContainsKey(moduleName2))
                {
                    return priorities[moduleName].CompareTo(priorities[moduleName2]);
                }

                return 0;
            };

            // Repeatedly takes the lowest priority module whose dependencies are already placed.
            var result = new List<ModuleInfo>();
            while (sorted.Count > 0)
            {
                ModuleInfo next = null;
                foreach (var candidate in sorted)
                {
                    // A module is ready only when none of the names it depends on remain unplaced.
                    // A dependency name that does not appear in the list at all does not block it.
                    if (candidate.DependsOn.Any(d => sorted.Any(m => m.ModuleName == d)))
                    {
                        continue;
                    }

                    // A candidate replaces the current choice only when it compares strictly
                    // lower, which keeps the earlier module on a tie.
                    if (next == null || comparison(candidate, next) < 0)
                    {
                        next = candidate;
                    }
                }

                sorted.Remove(next);
                result.Add(next);
            }

            return result;
        }

        /// <summary>
        /// The loader derives from MarshalByRefObject so calls reach it through a proxy and its
        /// assembly loading happens inside the child domain.
        /// </summary>
        private class ModulePriorityLoader : MarshalByRefObject
        {
            public Dictionary<string, int> GetPriorities(IEnumerable<ModuleInfo> modules)
            {
                var priorities = new Dictionary<string, int>();
                var assemblies = new Dictionary<string, Assembly>();

                foreach (var module in modules)
                {
                    // A module with no assembly reference gets priority 0, with no attribute
                    // lookup.
                    if (module.Ref == null)
                    {
                        priorities.Add(module.ModuleName, 0);
                        continue;
                    }

                    // Assemblies are cached by path, so a file shared by several modules is loaded
                    // only once.
                    if (!assemblies.ContainsKey(module.Ref))
                    {
                        assemblies.Add(module.Ref, Assembly.LoadFrom(module.Ref));
                    }

                    // Finds the exported type whose assembly-qualified name matches ModuleType
                    // exactly; First throws if there is none. The attribute is read as metadata
                    // without being constructed, and it is matched by full type name rather than
                    // by type identity.
                    var cad = CustomAttributeData
                        .GetCustomAttributes(assemblies[module.Ref]
                            .GetExportedTypes()
                            .Where(t => t.AssemblyQualifiedName.Equals(module.ModuleType, StringComparison.Ordinal))
                            .First())
                        .FirstOrDefault(d => d.Constructor.DeclaringType.FullName == typeof(PriorityAttribute).FullName);

                    // The first constructor argument is the priority. A type without the attribute
                    // gets int.MaxValue, so it sorts after every attributed module, e.g. priority
                    // 1 comes before an unattributed module.
                    int priority = (cad != null) ? (int)cad.ConstructorArguments[0].Value : int.MaxValue;

                    // Add throws if two modules share a name.
                    priorities.Add(module.ModuleName, priority);
                }

                return priorities;
            }
        }
    }
}
