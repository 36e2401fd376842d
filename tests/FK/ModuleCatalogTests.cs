/*
 * Checks how PrioritizedDirectoryModuleCatalog orders modules through its Sort method, which the
 * nested Catalog subclass makes callable. A module with no type, like Native, is expected first.
 * Marked modules follow by the number in their Priority attribute from low to high, and unmarked
 * modules come last. A dependency is placed before the module that depends on it, even when its
 * priority would put it later.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.Modularity;
using PrilaDex.Common.Interfaces.Attributes;
using PrilaDex.FK.Application;
using Xunit;

namespace PrilaDex.Tests.FK
{
    public class ModuleCatalogTests
    {
        [Fact]
        public void ModulesAreOrderedByPriorityWithUnmarkedModulesLast()
        {
            // The input order differs from the expected one, so the result can't come from simply
            // keeping the input order.
            var modules = new[] { Info(typeof(UnmarkedModule)), Info(typeof(LateModule)), Info(typeof(EarlyModule)),
                new ModuleInfo { ModuleName = "Native" } };

            var sorted = new Catalog().SortModules(modules);

            Assert.Equal(new[] { "Native", nameof(EarlyModule), nameof(LateModule), nameof(UnmarkedModule) }, sorted.Select(m => m.ModuleName));
        }

        [Fact]
        public void ModuleIsOrderedAfterItsIndirectDependencyOfLaterPriority()
        {
            var late = Info(typeof(LateModule));
            var unmarked = Info(typeof(UnmarkedModule));
            unmarked.DependsOn.Add(nameof(LateModule));
            var early = Info(typeof(EarlyModule));
            // Early depends on Unmarked, and Unmarked depends on Late. That chain puts Late first
            // despite its priority of 5 against Early's 1.
            early.DependsOn.Add(nameof(UnmarkedModule));

            var sorted = new Catalog().SortModules(new[] { late, unmarked, early });

            Assert.Equal(new[] { nameof(LateModule), nameof(UnmarkedModule), nameof(EarlyModule) }, sorted.Select(m => m.ModuleName));
        }

        private static ModuleInfo Info(System.Type type)
        {
            // Each info points at this test assembly, where the three marker classes below live.
            return new ModuleInfo { ModuleName = type.Name, ModuleType = type.AssemblyQualifiedName, Ref = type.Assembly.Location };
        }

        private class Catalog : PrioritizedDirectoryModuleCatalog
        {
            /// <summary>
            /// Makes the catalog's Sort callable from the tests.
            /// </summary>
            public IEnumerable<ModuleInfo> SortModules(IEnumerable<ModuleInfo> modules) => Sort(modules);
        }
    }

    /// <summary>
    /// Marker types used only for their names and Priority attributes; 1 sorts before 5.
    /// </summary>
    [Priority(5)]
    public class LateModule
    {
    }

    [Priority(1)]
    public class EarlyModule
    {
    }

    public class UnmarkedModule
    {
    }
}
