/*
 * Runs the payroll and FK modules outside the shell. It builds a Unity container, registers the
 * shell's services, points both service locators at it, and initializes each listed module in
 * turn, printing what each one registered. A module that cannot be found is skipped, and one that
 * throws is reported with what it had registered, so the run goes on to the next. Afterwards it
 * prints the status and menu items the modules added, raises ShowMainFrame, and resolves the
 * reminders UI service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using Microsoft.Practices.Prism.Modularity;
using PrilaDex.Administration.Interfaces;
using PrilaDex.App.Interfaces;
using PrilaDex.FK.ManagedExtensions;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Payroll.Common.ViewLayer;
using PrilaDex.Payroll.Reminders.Interfaces;
using Stubs.Host;

namespace Host
{
    /// <summary>
    /// Does the shell's part: builds the container, registers the shell's services (stand-ins),
    /// initializes the payroll and FK modules as Prism would, raises the start event, and prints
    /// what it did.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The modules in the order the shell initializes them; a type not in the build is
        /// named and skipped.
        /// </summary>
        private static readonly string[] ModuleTypes =
        {
            typeof(PayrollModule).AssemblyQualifiedName,
            "PrilaDex.FK.ManagedExtensions.FkCoreUIModule, 003_PrilaDexFKManagedExtensions",
            "PrilaDex.FK.ManagedExtensions.WPFCurrencyRatesWindowModule, 003_PrilaDexFKManagedExtensions",
        };

        /// <summary>
        /// Failures in message-box registration, module initialization and the reminders lookup are
        /// caught and printed; a run that reaches the end returns 0.
        /// </summary>
        public static int Main()
        {
            var container = new UnityContainer();
            HostServices.Register(container);
            Print("Shell services registered", container.Registrations);
            try
            {
                HostServices.RegisterMessageBoxes(container);
                Console.WriteLine("  ISageMessageBoxService -> MessageBoxService");
            }
            catch (Exception ex)
            {
                Console.WriteLine("  ISageMessageBoxService not registered: its answers are WPF types ({0})", ex.GetBaseException().Message);
            }

            var locator = new UnityServiceLocator(container);
            // The modules' code reads the container through ServiceLocator.Current.
            ServiceLocator.SetLocatorProvider(() => locator);
            // The second locator gets the same lookup, so code that uses either one resolves from
            // this container.
            FServiceLocator.Provider = t => locator.GetInstance(t);
            var initializer = new CustomModuleInitializer(locator, new ConsoleLogger());
            foreach (var typeName in ModuleTypes)
            {
                // With throwOnError set to false, a type that cannot be found gives null instead
                // of an exception.
                var moduleType = Type.GetType(typeName, false);
                // E.g. "PrilaDex.FK.ManagedExtensions.FkCoreUIModule,
                // 003_PrilaDexFKManagedExtensions" gives "FkCoreUIModule": the part before the
                // comma, then its last dotted segment.
                var name = typeName.Split(',')[0].Split('.').Last();
                if (moduleType == null)
                {
                    Console.WriteLine("Module {0}: not in the build", name);
                    continue;
                }

                // Taken as a list now, so the Except below subtracts only what existed before this
                // module ran.
                var before = container.Registrations.ToList();
                try
                {
                    initializer.Initialize(new ModuleInfo { ModuleName = name, ModuleType = moduleType.AssemblyQualifiedName });
                    Print("Module " + name + " initialized, registered", container.Registrations.Except(before));
                }
                catch (Exception ex)
                {
                    // What it registered before it stopped names the step it reached.
                    Print("Module " + name + " stopped (" + ex.GetBaseException().Message + "), registered", container.Registrations.Except(before));
                }
            }

            // The casts expect these interfaces to map to these classes; any other mapping throws
            // InvalidCastException here, outside any try.
            var statusItems = ((StatusItemsRegistry)container.Resolve<IStatusItemsRegistry>()).Items;
            Console.WriteLine("Status items added: {0}", statusItems.Count);
            statusItems.ForEach(item => Console.WriteLine("  " + item.GetType().Name));
            var menuItems = ((ShellNavigator)container.Resolve<IShellNavigator>()).MenuItems;
            Console.WriteLine("Menu items added: {0}", menuItems.Count);
            // Each line shows the first element, then the third if it is not null, otherwise the
            // type name of the second.
            menuItems.ForEach(item => Console.WriteLine("  " + item.Item1 + " / " + (item.Item3 ?? item.Item2.GetType().Name)));

            var state = (AdministrationStateManager)container.Resolve<IAdministrationStateManager>();
            state.RaiseShowMainFrame();
            Console.WriteLine("ShowMainFrame raised");
            try
            {
                // The reminders loader starts this service on ShowMainFrame once allowed, and swallows its errors.
                Console.WriteLine("Reminders UI service: {0}", container.Resolve<IReminderUIService>().GetType().Name);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Reminders UI service stopped: {0}", ex.GetBaseException().Message);
            }

            return 0;
        }

        /// <summary>
        /// Prints a count, then one line per registration, leaving out the container's own
        /// IUnityContainer entry; e.g. IFoo "x" -&gt; Foo for a named registration and IFoo -&gt;
        /// Foo when the name is null.
        /// </summary>
        private static void Print(string title, IEnumerable<IContainerRegistration> registrations)
        {
            var lines = registrations
                .Where(r => r.RegisteredType != typeof(IUnityContainer))
                .Select(r => "  " + r.RegisteredType.Name + (r.Name == null ? "" : " \"" + r.Name + "\"") + " -> " + r.MappedToType.Name)
                .ToList();
            Console.WriteLine("{0}: {1}", title, lines.Count);
            lines.ForEach(Console.WriteLine);
        }
    }
}
