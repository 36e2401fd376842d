using System;
using System.Linq;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.ManagedExtensions;
using PrilaDex.FK.ManagedExtensions.Components;
using PrilaDex.FK.ManagedExtensions.Interfaces;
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
        public void CoreModuleInitializedOnContainerFillsStatusBarInOrder()
        {
            var container = new UnityContainer();
            var registry = new StatusItemsRegistry();
            var loginService = new LoginService();
            container.RegisterInstance<IStatusItemsRegistry>(registry);
            container.RegisterInstance<IDateProvider>(new DateProvider { PostingDate = new DateTime(2024, 3, 15) });
            container.RegisterInstance<ILoginService>(loginService);
            container.RegisterInstance<ISageConnectStateProvider>(new ConnectStateProvider());
            var initializer = new CustomModuleInitializer(new UnityServiceLocator(container), new Logger());

            initializer.Initialize(new ModuleInfo { ModuleName = "FkCoreUIModule", ModuleType = typeof(FkCoreUIModule).AssemblyQualifiedName });

            Assert.Equal(new[] { typeof(LogoComponent), typeof(StatusProgressItem), typeof(DateComponent), typeof(YearComponent),
                typeof(CurrentUserStatusItemComponent), typeof(SageConnectStateItemComponent) }, registry.Items.Select(i => i.GetType()));
            Assert.Equal(2024, ((YearComponent)registry.Items[3]).Year);
            loginService.LogOn(new User { Login = "ksiegowa" });
            Assert.Equal("ksiegowa", ((CurrentUserStatusItemComponent)registry.Items[4]).UserName);
        }

        private class Logger : ILoggerFacade
        {
            public void Log(string message, Category category, Priority priority)
            {
            }
        }
    }
}
