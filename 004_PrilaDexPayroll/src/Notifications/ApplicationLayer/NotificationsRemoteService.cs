/*
 * Carries notifications between sessions through a shared context store. Each
 * GlobalNotificationEvent published locally is marked remote, given a data-change type and written
 * to the context under a key built from a fixed prefix and the data's object type. On a qualifying
 * logon, the service resolves the registered notification plugins and subscribes to context
 * changes for each plugin's type key. Incoming values that this session did not produce are handed
 * to the plugins. Logoff removes those subscriptions and drops the plugin list, and Dispose ends
 * the event-aggregator subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Interfaces;
using PrilaDex.CMNLibs.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Notifications.Interfaces;
using PrilaDex.Payroll.Notifications.Interfaces.Events;
using PrilaDex.Users.Interfaces.Services;
using Lorvomex.Common.Defs;
using Lorvomex.Common.DAL;


namespace PrilaDex.Payroll.Notifications.ApplicationLayer
{
    /// <summary>
    /// Implementation of <see cref="PrilaDex.Payroll.Notifications.Interfaces.INotificationsService"/> for remote processing.
    /// In remote sending mode data are send to server's cache (database) and when clients asks,
    /// cache is checked and if data is there it's send to this client.
    /// </summary>
    public class NotificationsRemoteService : INotificationsService, IDisposable
    {
        /// <summary>
        /// Prefix of the per-type context keys. Both the publisher and the subscribers append an
        /// underscore and TypeOfObject.ToString(), so the two sides meet only when that text
        /// matches; a type whose text is Payment gives the key prefix_Payment.
        /// </summary>
        const string NOTIFICATION_REMOTE_SERVICE_CONTEXT_KEY = "NotificationRemoteService{C25C85BD-03F0-4fb1-947F-CFF3D4FE769C}";

        #region Class members.


        private IUnityContainer container;
        private IEventAggregator eventAggregator;
        private ICMNLibsRunParams cmnLibsRunParams;
        private ILoginService loginService;

        /// <summary>
        /// Kept so that Dispose can remove the subscription made in the constructor.
        /// </summary>
        SubscriptionToken globalNotificationEventToken;

        /// <summary>
        /// List of notification plugins (context items observers).
        /// </summary>
        private List<INotificationPlugin> plugins;



        #endregion

        #region Constructors.

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="container">Unity container.</param>
        /// <param name="cmnLibsRunParams">Common library parameters.</param>
        /// <param name="loginService">Login service.</param>
        public NotificationsRemoteService(IUnityContainer container, IEventAggregator eventAggregator, ICMNLibsRunParams cmnLibsRunParams, ILoginService loginService)
        {
            this.container = container;
            this.cmnLibsRunParams = cmnLibsRunParams;
            this.loginService = loginService;
            this.eventAggregator = eventAggregator;

            // Plugin subscriptions follow the user session through these two handlers. The
            // aggregator subscription below lasts until Dispose.
            loginService.UserLoggedOn += new EventHandler<EventArgs>(loginService_UserLoggedOn);
            loginService.UserLoggingOff += new EventHandler<CancelEventArgs>(loginService_UserLoggingOff);

            this.globalNotificationEventToken = eventAggregator.GetEvent<GlobalNotificationEvent>().Subscribe(OnGlobalNotificationEvent);
        }




        #endregion
        #region Logon and logoff services.

        /// <summary>
        /// Service for initializing object during logon. In remote service creates plugin instances.
        /// </summary>
        /// <param name="sender">Sender of logon event.</param>
        /// <param name="e">Event arguments.</param>
        private void loginService_UserLoggedOn(object sender, EventArgs e)
        {
            // Nothing is subscribed while the database is being created, upgraded or migrated. A
            // session must also be open, and its id must match cmnLibsRunParams.SessionId.
            if (
                    !DatabaseCreatingScope.Creating 
                &&  !DatabaseUpgradingScope.Upgrading 
                &&  !DatabaseMigratingScope.Migrating 
                &&  FCommonServer.CurrentSessionOpened
                &&  cmnLibsRunParams.SessionId == FCommonServer.CurrentSession.SessionId
                )
            {
                // ToList materialises the plugins once, so the change handler and logoff both work
                // on these same instances.
                plugins = container.ResolveAll<INotificationPlugin>().ToList();

                foreach (INotificationPlugin plugin in plugins)
                {
                    // One subscription per plugin type key in the shared notification context;
                    // each result goes through SCTUtility.Verify.
                    SCTUtility.Verify(FContext.SubscribeForValueChanges(new ContextChangedEvHandler(NotificationDataChangedRemotelyEventHandler), string.Format("{0}_{1}", NOTIFICATION_REMOTE_SERVICE_CONTEXT_KEY, plugin.TypeOfObject.ToString()), "NotifCtx_{DE6E730D-27D6-4705-A0BA-6E898780CEB2}"));
                }
            }
        }

        /// <summary>
        /// Service releasing plugin objects during log off.
        /// </summary>
        /// <param name="sender">Sender of loging off event.</param>
        /// <param name="e">Loging off event arguments.</param>
        private void loginService_UserLoggingOff(object sender, CancelEventArgs e)
        {
            // Repeats the logon conditions except the open-session test. The plugins != null test
            // makes logoff do nothing when logon subscribed nothing.
            if (
                    !DatabaseCreatingScope.Creating 
                &&  !DatabaseUpgradingScope.Upgrading 
                &&  !DatabaseMigratingScope.Migrating 
                &&  cmnLibsRunParams.SessionId == FCommonServer.CurrentSession.SessionId
                &&  plugins != null
                )
            {
                // Release objects for plugins event subscriptions.
                foreach (INotificationPlugin plugin in plugins)
                {
                    SCTUtility.Verify(FContext.UnSubscribeFromValueChanges(new ContextChangedEvHandler(NotificationDataChangedRemotelyEventHandler), "NotifCtx_{DE6E730D-27D6-4705-A0BA-6E898780CEB2}", string.Format("{0}_{1}", NOTIFICATION_REMOTE_SERVICE_CONTEXT_KEY, plugin.TypeOfObject.ToString())));
                }
                
                // Clearing the list makes a repeated logoff a no-op until the next qualifying
                // logon.
                plugins = null;
            }
        }



        #endregion
        #region Implementation of INotificationsService.


        /// <summary>
        /// Event handler for context notification event (context item processing).
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event arguments.</param>
        private void NotificationDataChangedRemotelyEventHandler(object sender, ContextEventArgs args)
        {
            // Values of any other type are ignored.
            NotificationValue notificationValue = args.Value as NotificationValue;
            if (notificationValue != null)
            {
                // Skips values this session wrote itself, so a session does not get its own posts
                // back.
                if (notificationValue.GeneratedInThisSession)
                {
                    // Object stored in cache was generated from this execution.
                    return;
                }

                // Any exception, including one raised by a plugin, is swallowed. A failing plugin
                // also ends the loop, so the plugins after it miss that notification.
                try
                {

                    if (notificationValue.Value is NotificationChangedEventArgs)
                    {
                        NotificationChangedEventArgs notificationChangedValue = (NotificationChangedEventArgs)notificationValue.Value;

                        if (notificationChangedValue != null)
                        {
                            // Every plugin receives the data, not only the one whose type key
                            // fired.
                            foreach (INotificationPlugin plugin in plugins)
                            {
                                plugin.PublishNotificationInfo(notificationChangedValue.data);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Event is raised after notification about operation is send to all registred publishers.
        /// </summary>
        private void OnGlobalNotificationEvent(INotificationData data)
        {
            // Null data is ignored.
            if (data != null)
            {
                data.Remote = true;
                string dataType = data.TypeOfObject.ToString();
                // Operations other than the three mapped below keep CHANGE. For example, Delete
                // becomes DELETE and New_And_Delete_Connection becomes UPDATE.
                DataChangeType dataChangeType = DataChangeType.CHANGE;

                switch (data.Operation)
                {
                    case OperationType.Delete:
                        dataChangeType = DataChangeType.DELETE;
                        break;

                    case OperationType.New:
                        dataChangeType = DataChangeType.INSERT;
                        break;

                    case OperationType.New_And_Delete_Connection:
                        dataChangeType = DataChangeType.UPDATE;
                        break;
                }

                // Each post gets a new Guid identifier.
                NotificationChangedEventArgs postData = new NotificationChangedEventArgs(data, new CIdentifier(Guid.NewGuid()), dataChangeType);
                
                // The args are wrapped once more through the copy constructor and written under
                // the same prefix_type key that the logon subscriptions watch; CResult.Verify
                // checks the result.
                CResult.Verify(FContext.SetValue(
                    string.Format("{0}_{1}", NOTIFICATION_REMOTE_SERVICE_CONTEXT_KEY, dataType),
                    new NotificationChangedEventArgs(postData), "NotifCtx_{DE6E730D-27D6-4705-A0BA-6E898780CEB2}"
                    ));

            }
        }

        



        #endregion

        #region IDisposable Support

        /// <summary>
        /// Only the aggregator subscription is released here; the login handlers and context
        /// subscriptions are left as they are. The disposedValue flag makes a repeated call do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (eventAggregator != null && globalNotificationEventToken != null)
                        eventAggregator.GetEvent<GlobalNotificationEvent>().Unsubscribe(globalNotificationEventToken);
                }

                disposedValue = true;
            }
        }
        private bool disposedValue = false;

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }

}
