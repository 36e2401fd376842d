/*
 * Ties the reminder UI service to the main frame's lifetime. The constructor subscribes to the
 * administration state manager's show and hide events. Showing the frame initializes the service
 * when the checker allows it, and hiding the frame disposes it. Neither handler acts in
 * administration mode, and any exception in either handler is swallowed.
 */
using Microsoft.Practices.Unity;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Payroll.Reminders.Interfaces;
using Lorvomex.Common.Users;
using System;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.Services
{
    public class RemindersLoader : IRemindersLoader
    {
        protected IUnityContainer container;
        protected IReminderInitializeChecker reminderInitializeChecker;

        public RemindersLoader(IUnityContainer container, IReminderInitializeChecker reminderInitializeChecker)
        {
            this.container = container;
            this.reminderInitializeChecker = reminderInitializeChecker;
            AddServiceToInitialize(true);
        }

        /// <summary>
        /// Passing true twice attaches each handler twice, so each event would run it twice, while
        /// false detaches one subscription. Detaching only works if the container returns the same
        /// manager instance that was subscribed.
        /// </summary>
        public void AddServiceToInitialize(bool addService)
        {
            IAdministrationStateManager administrationStateManager = container.Resolve<IAdministrationStateManager>();
            if (addService)
            {
                administrationStateManager.ShowMainFrame += LoginService_UserLoggedOn;
                administrationStateManager.HideMainFrame += LoginService_UserLoggedOff;
            }
            else
            {
                administrationStateManager.ShowMainFrame -= LoginService_UserLoggedOn;
                administrationStateManager.HideMainFrame -= LoginService_UserLoggedOff;
            }
        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            try
            {
                // Disposal does not consult the initialize checker, so the dispose call is made
                // whether or not initialization happened here.
                if (!AllowRunAdministrationMode.IsActive && container.IsRegistered<IReminderUIService>())
                {
                    (container.Resolve<IReminderUIService>())?.Dispose();
                }
            }
            catch (Exception)
            {
                //do nothing
            }
        }

        private void LoginService_UserLoggedOn(object sender, EventArgs e)
        {
            try
            {
                // The checker runs last, so its licence and database lookups happen only outside
                // administration mode and with the service registered.
                if (!AllowRunAdministrationMode.IsActive
                    && container.IsRegistered<IReminderUIService>() 
                    && reminderInitializeChecker.CanInitializeLoader())
                {
                    (container.Resolve<IReminderUIService>())?.Initialize();
                }
            }
            catch (Exception)
            {
                //do nothing
            }
        }

    }
}
