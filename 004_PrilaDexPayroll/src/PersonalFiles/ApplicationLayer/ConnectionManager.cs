/*
 * Keeps two Personal Files API connections, one built from the admin connection data and one from
 * the user connection data, and hands out per-area API clients built on top of them. When the main
 * frame is shown, the login handler reads settings, subscribes to settings changes and calls
 * CreateConnections; hiding the frame unsubscribes and clears everything. A remote service gets
 * its clients built directly against the configured URL. A local service is first hosted on a
 * background task, and its clients are built in the host's Opened handler. Every Get…Client method
 * goes through GetApiClient, which refreshes a token close to expiry and drops both clients if
 * that refresh fails. Each change to the connection state is announced through
 * ConnectionManagerChangedEvent.
 */
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Unity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using PersonalFilesApi.Client;
using PersonalFilesApi.Client.ClientImplementation;
using PersonalFilesApi.Client.Helpers;
using PrilaDex.Administration.Interfaces;
using PrilaDex.CMNLibs.Interfaces;
using PrilaDex.Common.Styles.Generic.FakeResources;
using PrilaDex.Payroll;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.PersonalFiles.Interfaces.Events;
using PrilaDex.Payroll.PersonalFiles.LocalDatabase;
using PrilaDex.Users.Interfaces.Services;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Defs.Tracing;
using Lorvomex.Common.Users;
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class ConnectionManager : IConnectionManager, IDisposable
    {
        /// <summary>
        /// Constant bounds exposed through IConnectionManager; GetAPIVersion returns 0 when there
        /// is no user client, which falls below the minimum of 3.
        /// </summary>
        public int MinApiVersionForSynchronization { get { return 3; } }
        public int MaxApiVersionForSynchronization { get { return 8; } }

        /// <summary>
        /// Reloaded from settings by CreateConnections and personalFilesSettingsChanged, and set to
        /// null by ClearConnections; GetApiClient reads the current values when it refreshes a
        /// token.
        /// </summary>
        IServiceConnectionData userData;
        IServiceConnectionData adminData;

        /// <summary>
        /// Null means no connection. The user client is created only after the admin client exists,
        /// and GetApiClient drops both together.
        /// </summary>
        PersonalFilesApiClient userApiClient;
        PersonalFilesApiClient adminApiClient;

        IUnityContainer container;
        IPersonalFilesSettings settings;
        IEventAggregator eventAggregator;
        /// <summary>
        /// Only checked for null, to decide whether there is a subscription to undo on logoff or
        /// dispose.
        /// </summary>
        SubscriptionToken personalFilesSettingsChangedEventToken;
        ICMNLibsRunParams cmnLibsRunParams;

        ILoginService loginService;
        IAdministrationStateManager administrationStateManager;
        ISettingsSafe settingsSafe;
        /// <summary>
        /// Set only when a local service host is started; cancelling it ends the host task's wait,
        /// and the task then closes the host.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// The connection lifecycle follows the administration state manager's ShowMainFrame and
        /// HideMainFrame events, so nothing is resolved or connected until the frame is shown.
        /// </summary>
        public ConnectionManager(IUnityContainer container, IEventAggregator eventAggregator, ICMNLibsRunParams cmnLibsRunParams, ILoginService loginService, IAdministrationStateManager administrationStateManager)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            this.cmnLibsRunParams = cmnLibsRunParams;
            this.loginService = loginService;
            this.administrationStateManager = administrationStateManager;

            administrationStateManager.ShowMainFrame += new EventHandler(loginService_UserLoggedOn);
            administrationStateManager.HideMainFrame += new EventHandler(loginService_UserLoggingOff);
        }

        void loginService_UserLoggedOn(object sender, EventArgs e)
        {
            // Connections are skipped in administration run mode, while the database is being
            // created, upgraded or migrated, and when no session is open or the open session is
            // not the one these run parameters belong to.
            if (!AllowRunAdministrationMode.IsActive && !Lorvomex.Common.DAL.DatabaseCreatingScope.Creating && !Lorvomex.Common.DAL.DatabaseUpgradingScope.Upgrading && !Lorvomex.Common.DAL.DatabaseMigratingScope.Migrating &&
                FCommonServer.CurrentSessionOpened && cmnLibsRunParams.SessionId == FCommonServer.CurrentSession.SessionId)
            {
                // The resolved instance is not kept; the call only makes the container build or
                // fetch it before connections are made.
                container.Resolve<IUserManager>();
                settings = container.Resolve<IPersonalFilesSettings>();
                settingsSafe = container.Resolve<ISettingsSafe>();

                // PublisherThread runs the handler synchronously on whichever thread publishes the
                // settings change.
                personalFilesSettingsChangedEventToken = eventAggregator.GetEvent<PersonalFilesSettingsChangedEvent>().Subscribe(personalFilesSettingsChanged, ThreadOption.PublisherThread);

                CreateConnections();
            }
        }

        void loginService_UserLoggingOff(object sender, EventArgs e)
        {
            // The same guards as on logon apply, except the check that a session is open, so only
            // the matching session tears its connections down.
            if (!AllowRunAdministrationMode.IsActive && !Lorvomex.Common.DAL.DatabaseCreatingScope.Creating && !Lorvomex.Common.DAL.DatabaseUpgradingScope.Upgrading && !Lorvomex.Common.DAL.DatabaseMigratingScope.Migrating &&
                cmnLibsRunParams.SessionId == FCommonServer.CurrentSession.SessionId)
            {
                if (eventAggregator != null && personalFilesSettingsChangedEventToken != null)
                {
                    eventAggregator.GetEvent<PersonalFilesSettingsChangedEvent>().Unsubscribe(personalFilesSettingsChanged);
                }

                ClearConnections();
                // With settings null, a settings-changed event arriving later is ignored instead
                // of rebuilding connections.
                settings = null;
                settingsSafe = null;
            }
        }

        /// <summary>
        /// Connection data is always reloaded, but clients are rebuilt only when either one is
        /// missing. If both exist they keep running, and only a later token refresh in GetApiClient
        /// picks up the new login and password.
        /// </summary>
        private void personalFilesSettingsChanged(object obj)
        {
            if (settings != null)
            {
                userData = settings.GetUserConnectionData();
                adminData = settings.GetAdminConnectionData();

                if (adminApiClient == null || userApiClient == null)
                {
                    CreateConnections();
                }
            }
        }

        /// <summary>
        /// Pobiera obiekt połączeniowy przypisany do API na podstawie konfiguracji
        /// właściwości asAdmin. Jeśli asAdmin jest ustawione na true, to używane
        /// jest połączenie adminisatora - domyślnie połączenie używane przez użytkownika
        /// </summary>
        private PersonalFilesApiClient GetApiClient(bool asAdmin = false)
        {
            // Remaining token life is expiry minus now. For example, an expiry 30 seconds away
            // gives 0.5 minutes, which is below 1, so a refresh is attempted; an expired token
            // gives a negative value and is refreshed as well.
            var client = asAdmin ? adminApiClient : userApiClient;
            if (client != null)
            {
                TimeSpan tokenDuration = client.Token.GetTokenData(client.Token.GetToken()).exp.Subtract(DateTime.Now);
                if (tokenDuration.TotalMinutes < 1)
                {
                    if (!asAdmin)
                    {
                        // A failed refresh of either client drops both clients and notifies
                        // listeners, so callers get null from this method and from every
                        // Get…Client method.
                        if (!client.Token.RefreshToken(null, userData.LoginName, userData.GetPassword()).Success)
                        {
                            adminApiClient = null;
                            userApiClient = null;
                            eventAggregator.GetEvent<ConnectionManagerChangedEvent>().Publish(new object());
                        }
                    }
                    else
                        if (!client.Token.RefreshToken(null, adminData.LoginName, adminData.GetPassword()).Success)
                    {
                        adminApiClient = null;
                        userApiClient = null;
                        eventAggregator.GetEvent<ConnectionManagerChangedEvent>().Publish(new object());
                    }

                }
            }
            // The field is read again instead of returning the local variable, so a failed refresh
            // yields null here.
            return asAdmin ? adminApiClient : userApiClient;
        }

        /// <summary>
        /// Data is usable only when it is non-null, has a non-empty login and password, and has a
        /// positive firm id; FirmId 0, for example, fails the check.
        /// </summary>
        private bool validateServiceConnectionData(IServiceConnectionData data)
        {
            if (data != null && !String.IsNullOrEmpty(data.LoginName) && !String.IsNullOrEmpty(data.GetPassword()) && data.FirmId > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a delegate and does not start anything itself; CreateConnections runs it on a
        /// Task. The host lives inside the delegate until the token is cancelled, so the Opened
        /// handler is raised on that task's thread.
        /// </summary>
        internal static Action StartPersonalFilesServiceHost(CancellationToken token, string localDBConnectionString, EventHandler host_Opened, EventHandler host_Closing)
        {
            return () =>
            {
                using (var personalFilesServiceHost = new PersonalFilesServiceHost(localDBConnectionString))
                {
                    personalFilesServiceHost.Opened += host_Opened;
                    personalFilesServiceHost.Closing += host_Closing;
                    try
                    {
                        personalFilesServiceHost.Open();

                        // Nothing sets this event, so Wait blocks until the token is cancelled and
                        // then throws OperationCanceledException, which the next catch turns into
                        // a plain exit.
                        var resetEvent = new ManualResetEventSlim();
                        resetEvent.Wait(token);
                        return; // zamyka wątek
                    }
                    catch (OperationCanceledException) { return; }
                    catch (Exception e)
                    {
                        FTrace.TraceEvent(SCTTraceEventType.Error, "PersonalFiles.ConnectionManager", SCTUtility.FormatString("StartPersonalFilesServiceHost throw exception: '{0}'", e.Message), new[] { (object) e });
                        // The relative path means the error file is appended in the process's
                        // current working directory.
                        using (StreamWriter w = File.AppendText("PersonalFilesApiErrorFile.txt"))
                        {
                            w.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                            w.WriteLine(e.Message);
                            if (e.InnerException != null)
                                w.WriteLine(e.InnerException.Message);
                        }
                        return;
                    }
                    finally
                    {
                        // Close is called only on an opened host; after a failed Open the host is
                        // in another state, and using then disposes it.
                        if (personalFilesServiceHost.State == CommunicationState.Opened)
                        {
                            personalFilesServiceHost.Close();
                        }
                        personalFilesServiceHost.Opened -= host_Opened;
                        personalFilesServiceHost.Closing -= host_Closing;
                    }
                }
            };
        }


        private void CreateConnections()
        {
            // Clearing first cancels any running local host and resets the data, so if settings is
            // null both data fields stay null and nothing is connected.
            ClearConnections();

            if (settings != null)
            {
                userData = settings.GetUserConnectionData();
                adminData = settings.GetAdminConnectionData();
            }

            if (adminData != null)
            {
                // For a local service nothing is connected here; the clients appear only when the
                // host raises Opened. An empty connection string starts no host at all.
                if (adminData.IsLocalService)
                {
                    if (!string.IsNullOrEmpty(adminData.LocalDBConnectionString))
                    {
                        cancellationTokenSource = new CancellationTokenSource();
                        Task.Factory.StartNew(StartPersonalFilesServiceHost(cancellationTokenSource.Token, adminData.LocalDBConnectionString, PersonalFilesServiceHost_Opened, PersonalFilesServiceHost_Closed));
                    }
                }
                else
                {
                    try
                    {
                        // Invalid data leaves the admin client null without an exception, and that
                        // also blocks the user client below.
                        if (validateServiceConnectionData(adminData))
                        {
                            adminApiClient = new PersonalFilesApiClient(adminData.ConnectionURL, adminData.LoginName, adminData.GetPassword(), adminData.FirmId, true);
                        }
                    }
                    catch(Exception e)
                    {
                        FTrace.TraceEvent(SCTTraceEventType.Error, "PersonalFiles.ConnectionManager", SCTUtility.FormatString("CreateConnections (adminApiClient) throw exception: '{0}'", e.Message), new[] { (object)e });
                        adminApiClient = null;
                    }

                    try
                    {
                        // The user client depends on the admin client. If admin creation failed,
                        // the user stays disconnected even with valid user data.
                        if (userData != null && adminApiClient != null && validateServiceConnectionData(userData))
                        {
                            userApiClient = new PersonalFilesApiClient(userData.ConnectionURL, userData.LoginName, userData.GetPassword(), userData.FirmId, true);
                        }
                    }
                    catch (Exception e)
                    {
                        FTrace.TraceEvent(SCTTraceEventType.Error, "PersonalFiles.ConnectionManager", SCTUtility.FormatString("CreateConnections (userApiClient) throw exception: '{0}'", e.Message), new[] { (object)e });
                        userApiClient = null;
                    }

                    // Runs only with an admin client; the publish that follows tells listeners the
                    // clients may now be available.
                    RefreshDocumentTypes();
                    eventAggregator.GetEvent<ConnectionManagerChangedEvent>().Publish(new object());
                }

            }

        }

        /// <summary>
        /// Raised from Open on the host task's thread. The clients use the host's actual URI
        /// instead of the configured URL, and the credentials are not checked with
        /// validateServiceConnectionData, so a constructor exception is what leaves a client null.
        /// </summary>
        private void PersonalFilesServiceHost_Opened(object sender, EventArgs e)
        {
            var serviceHost = sender as PersonalFilesServiceHost;
            if (serviceHost != null)
            {
                var serviceUri = serviceHost.GetServiceUri();

                // By the time the host opens, the data may have been cleared or replaced by a
                // logoff or a reconnect.
                if (adminData != null && adminData.IsLocalService)
                {
                    try
                    {
                        adminApiClient = new PersonalFilesApiClient(serviceUri.ToString(), adminData.LoginName, adminData.GetPassword(), adminData.FirmId, true);
                    }
                    catch (Exception ex)
                    {
                        FTrace.TraceEvent(SCTTraceEventType.Error, "PersonalFiles.ConnectionManager", SCTUtility.FormatString("PersonalFilesServiceHost_Opened (adminApiClient) throw exception: '{0}'", ex.Message), new[] { (object)ex });
                        adminApiClient = null;
                    }
                }

                if (userData != null && adminApiClient != null)
                {
                    try
                    {
                        userApiClient = new PersonalFilesApiClient(serviceUri.ToString(), userData.LoginName, userData.GetPassword(), userData.FirmId, true);
                    }
                    catch (Exception ex)
                    {
                        FTrace.TraceEvent(SCTTraceEventType.Error, "PersonalFiles.ConnectionManager", SCTUtility.FormatString("PersonalFilesServiceHost_Opened (userApiClient) throw exception: '{0}'", ex.Message), new[] { (object)ex });
                        userApiClient = null;
                    }
                }

                RefreshDocumentTypes();
                eventAggregator.GetEvent<ConnectionManagerChangedEvent>().Publish(new object());
            }
        }

        /// <summary>
        /// Needs the admin client and the settings store; otherwise it returns without doing
        /// anything.
        /// </summary>
        private void RefreshDocumentTypes()
        {
            if (adminApiClient == null || settingsSafe == null)
                return;

            // The setting is read under id 0 with a default of 0, so a store that has never been
            // written triggers a refresh through IDocumentTypeManager.
            int versionOnServer = settingsSafe.GetValue((long)0, SettingsType.DocumentTypesVersion, 0);
            if (versionOnServer != 1)
            {
                try
                {
                    // The flag is stored only when the manager reports success. Exceptions are
                    // swallowed so that connection setup still publishes its change event.
                    if (container.Resolve<IDocumentTypeManager>().RefreshDocumentTypes())
                        settingsSafe.PutValue<bool>((long)0, SettingsType.DocumentTypesVersion, true);
                }
                catch(Exception)
                {
                }
            }
        }

        /// <summary>
        /// Attached as the host's Closing handler; it does nothing.
        /// </summary>
        private void PersonalFilesServiceHost_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Order matters here: references are dropped first, then the host task is cancelled (its
        /// finally block closes the host), then listeners are notified. The event is published even
        /// when nothing was connected.
        /// </summary>
        private void ClearConnections()
        {
            userData = null;
            adminData = null;

            userApiClient = null;
            adminApiClient = null;

            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
                cancellationTokenSource = null;
            }

            eventAggregator.GetEvent<ConnectionManagerChangedEvent>().Publish(new object());
        }


        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Only the settings subscription is undone here; disposedValue makes a second call do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (eventAggregator != null && personalFilesSettingsChangedEventToken != null)
                    {
                        eventAggregator.GetEvent<PersonalFilesSettingsChangedEvent>().Unsubscribe(personalFilesSettingsChanged);
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// Goes through GetApiClient, so checking the connection may itself refresh a token or,
        /// when the refresh fails, drop both clients. Any exception, for example while reading the
        /// token, counts as inactive.
        /// </summary>
        public bool IsConnectionActive(bool asAdmin = false)
        {
            bool result = true;
            try
            {
                if (!asAdmin)
                {
                    if (GetApiClient(asAdmin) == null)
                    {
                        result = false;
                    }
                }
                else
                    if (GetApiClient(asAdmin) == null)
                {
                    result = false;
                }

            }
            catch
            {
                result = false;
            }

            return result;
        }
        /// <summary>
        /// Reads the current connection data, not the clients, so a login can be returned while its
        /// client is null; an empty string is returned when there is no data.
        /// </summary>
        public string GetConnectionLogin(bool asAdmin = false)
        {
            if (asAdmin)
            {
                if (adminData != null)
                {
                    return adminData.LoginName;
                }
            }
            else
            {
                if (userData != null)
                {
                    return userData.LoginName;
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Exceptions from UrlHelper reach the caller unchanged.
        /// </summary>
        public bool CheckConnection(string url)
        {
            try
            {
                return UrlHelper.CheckConnection(url);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Success means only that constructing a client with these values did not throw; the
        /// client is then discarded and no stored connection changes.
        /// </summary>
        public bool TestConnection(out string message, string url, string login, string password, long firmId)
        {
            message = string.Empty;
            try
            {
                PersonalFilesApiClient tmpApiClient;
                tmpApiClient = new PersonalFilesApiClient(url, login, password, firmId, true);

                return true;
            }
            catch (Exception ex)
            {
                // The schema is parsed from a sample error response. An exception message that is
                // JSON matching it yields the server's ErrorCodeMsg text.
                JSchema testResponse = JSchema.Parse(@"{
                                    'Data': null,
                                    'Success': false,
                                    'ErrorMsg': 'Unauthorized',
                                    'MessageTime': '2017-08-20T15:05:58.095Z',
                                    'MessageId': 'c663f17c-e295-4eb9-a646-b1d67dc5bb89',
                                    'ErrorCode': 9000,
                                    'ErrorCodeMsg':'Login lub hasło jest nieprawidłowe!'
                                }");
                string exMessage = ex.Message;
                try
                {
                    // A message that is not JSON makes Parse throw, and the catch falls back to
                    // the raw exception message.
                    JObject pfExeption = JObject.Parse(exMessage);
                    if (pfExeption.IsValid(testResponse))
                    {
                        message = (string)pfExeption["ErrorCodeMsg"];
                    }
                    else
                        message = ex.Message;
                }
                catch (Exception)
                {
                    message = ex.Message;
                }

                return false;
            }
        }

        /// <summary>
        /// Always asks the user connection. The info client is created lazily and cached on that
        /// connection, and a null response or null Data gives 0.
        /// </summary>
        public int GetAPIVersion()
        {
            var client = GetApiClient();

            if (client != null)
            {
                if (client.ApiInfoCli == null)
                    client.ApiInfoCli = new PersonalFilesInfoCli(client);

                return client.ApiInfoCli.GetAPIVersion()?.Data ?? 0;
            }

            return 0;
        }

        /// <summary>
        /// Each Get…Client method creates its sub-client once and caches it on the chosen
        /// PersonalFilesApiClient. The cache therefore lasts until that connection is dropped, and
        /// null is returned while there is no connection.
        /// </summary>
        public AddressCli GetAddressClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.AddressCli == null)
                    client.AddressCli = new AddressCli(client);
                return client.AddressCli;
            }

            return null;
        }
        /// <summary>
        /// asAdmin picks which connection the DocumentCli is cached on, so admin and user callers
        /// get separate instances.
        /// </summary>
        public DocumentCli GetDocumentClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.DocumentCli == null)
                    client.DocumentCli = new DocumentCli(client);
                return client.DocumentCli;
            }

            return null;
        }
        public DocumentGroupsCli GetGroupsClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.DocumentGroupCli == null)
                    client.DocumentGroupCli = new DocumentGroupsCli(client);

                return client.DocumentGroupCli;
            }
            return null;
        }
        public ExportDataCli GetExportDataCliClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.ExportDataServiceCli == null)
                    client.ExportDataServiceCli = new ExportDataCli(client);

                return client.ExportDataServiceCli;
            }
            return null;
        }
        /// <summary>
        /// A token refresh inside GetApiClient keeps the same connection object, so the cached
        /// DocumentFileCli survives it; only a reconnect creates a new one.
        /// </summary>
        public DocumentFileCli GetDocumentFileClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.DocumentFileCli == null)
                    client.DocumentFileCli = new DocumentFileCli(client);

                return client.DocumentFileCli;
            }
            return null;
        }
        public DocumentStatusCli GetDocumentStatusClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.DocumentStatusCli == null)
                    client.DocumentStatusCli = new DocumentStatusCli(client);

                return client.DocumentStatusCli;
            }
            return null;
        }
        public DocumentTypeCli GetDocumentTypeClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.DocumentTypeCli == null)
                    client.DocumentTypeCli = new DocumentTypeCli(client);

                return client.DocumentTypeCli;
            }
            return null;
        }
        public EmployeeCli GetEmployeeClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.EmployeeCli == null)
                    client.EmployeeCli = new EmployeeCli(client);

                return client.EmployeeCli;
            }
            return null;
        }
        public EmploymentStatusCli GetEmploymentStatusClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.EmploymentStatusCli == null)
                    client.EmploymentStatusCli = new EmploymentStatusCli(client);

                return client.EmploymentStatusCli;
            }
            return null;
        }
        /// <summary>
        /// A null return means GetApiClient found no connection or dropped both connections after a
        /// failed refresh.
        /// </summary>
        public FirmCli GetFirmClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.FirmCli == null)
                    client.FirmCli = new FirmCli(client);

                return client.FirmCli;
            }
            return null;
        }
        public LocalizationCli GetLocalizationClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.LocalizationCli == null)
                    client.LocalizationCli = new LocalizationCli(client);

                return client.LocalizationCli;
            }
            return null;
        }
        public SectionCli GetSectionClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.SectionCli == null)
                    client.SectionCli = new SectionCli(client);

                return client.SectionCli;
            }
            return null;
        }
        /// <summary>
        /// Null is returned for the user side whenever the admin client could not be created,
        /// because the user client is only built after the admin one.
        /// </summary>
        public UserCli GetUserClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.UserCli == null)
                    client.UserCli = new UserCli(client);

                return client.UserCli;
            }
            return null;
        }
        public UserDbPermissionCli GetUserDbPermissionClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.UserDbPermissionCli == null)
                    client.UserDbPermissionCli = new UserDbPermissionCli(client);

                return client.UserDbPermissionCli;
            }
            return null;
        }
        public UserPerEmployeePermissionCli GetUserPerEmployeePermissionClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.UserPerEmployeePermissionCli == null)
                    client.UserPerEmployeePermissionCli = new UserPerEmployeePermissionCli(client);

                return client.UserPerEmployeePermissionCli;
            }
            return null;
        }
        public ReportCli GetReportClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);
            if (client != null)
            {
                if (client.ReportCli == null)
                    client.ReportCli = new ReportCli(client);

                return client.ReportCli;
            }
            return null;
        }

        /// <summary>
        /// The ImportCli is lazily cached in the same way as the other sub-clients.
        /// </summary>
        public ImportCli GetImportClient(bool asAdmin = false)
        {
            var client = GetApiClient(asAdmin);

            if (client != null)
            {
                if (client.ImportCli == null)
                    client.ImportCli = new ImportCli(client);

                return client.ImportCli;
            }

            return null;
        }
    }
}
