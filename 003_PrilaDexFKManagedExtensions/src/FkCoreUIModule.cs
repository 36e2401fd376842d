/*
 * Prism module that Prism loads at startup after the two navigation modules it names. Initialize
 * first registers the menu types in the shared Unity container. It then fills the status bar by
 * resolving or creating six components and handing each to the status item registry in a fixed
 * order, and finally asks the registered menu adder to insert the menu items. The same container
 * serves for both registration and resolution, so RegisterTypes has to run before anything
 * interface-typed is resolved.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Definitions.Operations;
using PrilaDex.App.Interfaces.Extensions;
using PrilaDex.App.Interfaces.Tables;
using PrilaDex.Common.Application;
using PrilaDex.Common.Controls.Commands;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Navigation.Services.StatusItems;
using PrilaDex.FK.ManagedExtensions.ViewModels;
using System.Windows;
using PrilaDex.Common.Interfaces.WindowManagement;
using PrilaDex.VatRegisters.Common;
using PrilaDex.FK.ManagedExtensions.Commands;
using PrilaDex.FK.Api.DataAccessLayer.Interfaces;
using PrilaDex.FK.ManagedExtensions.Components;
using PrilaDex.FK.ManagedExtensions.Implementations;
using PrilaDex.FK.ManagedExtensions.Interfaces;

namespace PrilaDex.FK.ManagedExtensions
{
    [Module(ModuleName = "FkCoreUIModule", OnDemand = false)]
    [ModuleDependency("NavigationModule")]
    [ModuleDependency("WPFNavigationModule")]
    public class FkCoreUIModule : IModule
    {
        private readonly IUnityContainer container;
        private readonly IStatusItemsRegistry statusItemsRegistry;

        public FkCoreUIModule(IUnityContainer container, IStatusItemsRegistry statusItemsRegistry)
        {
            this.container = container;
            this.statusItemsRegistry = statusItemsRegistry;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
			using (var scope = new ModuleInitializeScope(this))
			{
				// Must run before the Resolve<IMenuItemsAdder> call below: Unity builds concrete
				// classes such as LogoComponent without any registration, but cannot resolve an
				// interface it has no mapping for.
				RegisterTypes();

                var logoComponent = container.Resolve<LogoComponent>();
                statusItemsRegistry.AddStatusItem(logoComponent);

				// Created with new rather than through the container, so Unity injects nothing
				// into this item.
				var statusProgressItem = new StatusProgressItem();
				statusItemsRegistry.AddStatusItem(statusProgressItem);

                var dateComponent = container.Resolve<DateComponent>();
                statusItemsRegistry.AddStatusItem(dateComponent);

                var yearComponent = container.Resolve<YearComponent>();
                statusItemsRegistry.AddStatusItem(yearComponent);

                var currentUserComponent = container.Resolve<CurrentUserStatusItemComponent>();
                statusItemsRegistry.AddStatusItem(currentUserComponent);

				var sageConnectComponent = container.Resolve<SageConnectStateItemComponent>();
				statusItemsRegistry.AddStatusItem(sageConnectComponent);

                // The menus come last: the status bar stays filled if building them fails.
                container.Resolve<IMenuItemsAdder>().InsertMenuItems();
            }
        }

        /// <summary>
        /// Registers the types.
        /// </summary>
        private void RegisterTypes()
        {
            // No lifetime manager is given, so Unity creates a new instance on each resolve of
            // these interfaces.
            container.RegisterType<IMenuItemsCreator, MenuItemsCreator>();
            container.RegisterType<IMenuItemsAdder, MenuItemsAdder>();
        }
    }
}
