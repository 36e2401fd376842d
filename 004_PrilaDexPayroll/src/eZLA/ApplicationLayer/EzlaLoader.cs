/*
 * Hooks eZLA into the main frame display. Constructing the loader subscribes a handler to the
 * administration state manager's ShowMainFrame event, and that handler resolves the eZLA
 * repository from the container.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using PrilaDex.Administration.Interfaces;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Views;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Cpp;
using System;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer
{
    public class EzlaLoader : IEzlaLoader
    {
        protected IUnityContainer Container;

        public EzlaLoader(IUnityContainer container)
        {
            Container = container;
            this.AddServiceToInitialize(true);
        }

        /// <summary>
        /// Passing false removes the same handler, which undoes the subscription made by the
        /// constructor. The state manager is resolved again on each call.
        /// </summary>
        public void AddServiceToInitialize(bool addService)
        {
            var administrationStateManager = Container.Resolve<IAdministrationStateManager>();

            if (addService)
                administrationStateManager.ShowMainFrame  += LoginService_UserLoggedOn;
            else
                administrationStateManager.ShowMainFrame -= LoginService_UserLoggedOn;
        }

        private void LoginService_UserLoggedOn(object sender, EventArgs e)
        {
            // Resolving makes the container build or return the repository each time the main
            // frame is shown.
            IEzlaRepository ezlaRepository = Container.Resolve<IEzlaRepository>();
        }
    }
}
