/*
 * Starts FkCoreUIModule through CustomModuleInitializer over a Unity container filled by
 * HostServices.Register. The test then reads what the start left behind: the status bar items in
 * order, the year taken from the posting date, the user name updated on logon, and the menu
 * creator and adder registrations. Any exception from the start is recorded rather than rethrown,
 * so the status bar and registration checks still run before the last branch looks at it.
 */
using System;
using System.Linq;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.ManagedExtensions;
using PrilaDex.FK.ManagedExtensions.Components;
using PrilaDex.FK.ManagedExtensions.Interfaces;
using PrilaDex.App.Interfaces;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Navigation.Services.StatusItems;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using Stubs.Host;
using Unity;
using Xunit;

namespace PrilaDex.Tests.FK
{
    public class FkModulesTests
    {
        [Fact]
        public void CoreModuleStartFillsStatusBarInOrderAndRegistersMenus()
        {
            var container = new UnityContainer();
            HostServices.Register(container);
            ((DateProvider)container.Resolve<IDateProvider>()).PostingDate = new DateTime(2024, 3, 15);
            // The initializer gets a service locator over the same container, so everything the
            // module registers can be read back from that container.
            var initializer = new CustomModuleInitializer(new UnityServiceLocator(container), new Logger());

            var error = Record.Exception(() => initializer.Initialize(new ModuleInfo { ModuleName = "FkCoreUIModule", ModuleType = typeof(FkCoreUIModule).AssemblyQualifiedName }));

            var registry = (StatusItemsRegistry)container.Resolve<IStatusItemsRegistry>();
            // The assertion compares the whole sequence, so adding or moving a status item changes
            // the expected order.
            Assert.Equal(new[] { typeof(LogoComponent), typeof(StatusProgressItem), typeof(DateComponent), typeof(YearComponent),
                typeof(CurrentUserStatusItemComponent), typeof(SageConnectStateItemComponent) }, registry.Items.Select(i => i.GetType()));
            // The year component is expected to show the year of the posting date set above.
            Assert.Equal(2024, ((YearComponent)registry.Items[3]).Year);
            ((LoginService)container.Resolve<ILoginService>()).LogOn(new User { Login = "ksiegowa" });
            // The user component is expected to pick up a logon made after the module started.
            Assert.Equal("ksiegowa", ((CurrentUserStatusItemComponent)registry.Items[4]).UserName);
            // Compared by name: Mono does not load the creator's class, whose methods return WPF MenuItems.
            Assert.Equal(new[] { "MenuItemsCreator", "MenuItemsAdder" }, new[] { typeof(IMenuItemsCreator), typeof(IMenuItemsAdder) }
                .Select(t => container.Registrations.Single(r => r.RegisteredType == t).MappedToType.Name));
            // Mono loads no WPF: the menus, built last, stop at their first MenuItem.
            if (error == null)
                Assert.NotEmpty(((ShellNavigator)container.Resolve<IShellNavigator>()).MenuItems);
            else
                Assert.Contains("PresentationFramework", error.GetBaseException().Message);
        }

        /// <summary>
        /// Passed to the initializer; Log ignores every message.
        /// </summary>
        private class Logger : ILoggerFacade
        {
            public void Log(string message, Category category, Priority priority)
            {
            }
        }
    }
}
