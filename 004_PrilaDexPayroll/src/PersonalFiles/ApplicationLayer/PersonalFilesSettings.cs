/*
 * Keeps two sets of connection data for the personal files service: the admin data, and the data
 * for the currently logged-in user. The admin data is read from the repository when the object is
 * built and again whenever a remote ModifyServiceConnectionDataEvent arrives. The user data copies
 * the service fields from the admin data, and takes its login and password from the current user's
 * mapping. The setters change the admin data and then go through SaveConnectionData, which writes
 * it to the repository, updates the user mappings and publishes change events.
 * MigrateConnectionSettings moves two older application-wide config entries into the repository,
 * using a temporary assembly resolver so their stored types can load. Reading and saving do
 * nothing while the session id is 0, and Dispose drops the event subscription.
 */
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.PersonalFiles.Interfaces.Events;
using PrilaDex.Payroll.PersonalFiles.LocalDatabase;
using PrilaDex.Payroll.PersonalFiles.LocalDatabase.Repository;
using PrilaDex.Payroll.Notifications.Interfaces;
using PrilaDex.Payroll.Notifications.Interfaces.Events;
using PrilaDex.Users.Interfaces.Services;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using System;
using System.Linq;
using System.Security;
using System.Reflection;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    /// <summary>
    /// The class subscribes to an event in its constructor, so it must be disposed to unsubscribe.
    /// Both connection objects are shared mutable state, and every read and save path overwrites
    /// them.
    /// </summary>
    public class PersonalFilesSettings : IPersonalFilesSettings, IDisposable
    {
        /// <summary>
        /// Key of the older application-wide config entry that held the admin connection data.
        /// MigrateConnectionSettings reads this entry and then clears it by setting it to null.
        /// </summary>
        private static readonly Guid AdminConnectionDataGuid = new Guid("A0636D15-0ECA-42CF-8A7C-FCA45DCAAC8F");
        /// <summary>
        /// Key of the older config entry that held the local database users. It is migrated and
        /// cleared in the second half of MigrateConnectionSettings.
        /// </summary>
        private static readonly Guid localDbUsersGuid = new Guid("13173208-C9E0-4A62-B2DF-5729F7AC5A68");
        private IUnityContainer container;
        private IUserSettingSynchronization userSettingSynchronization;
        private SubscriptionToken modifyConnectionDataEventToken;
        private IEventAggregator eventAggregator;
        private ILoginService loginService;
        private ISettingsSafe settingsSafe;
        private IPersonalFilesRepository personalFilesRepository;

        /// <summary>
        /// Replaced outright on each read from the repository, so a caller that holds an older
        /// reference keeps stale data.
        /// </summary>
        private IServiceConnectionData adminConnectionData;
        /// <summary>
        /// Only its fields are changed on read and save; the object itself is replaced only in the
        /// catch blocks. IsLocalService, ConnectionURL, FirmId and LocalDBConnectionString are
        /// copied from the admin data, while LoginName and Password come from the current user's
        /// mapping.
        /// </summary>
        private IServiceConnectionData userConnectionData;

        private ISessionData sessionData;

        #region IDisposable Support
        /// <summary>
        /// Stops a second Dispose call from unsubscribing again.
        /// </summary>
        private bool disposedValue = false;

        public PersonalFilesSettings(IUnityContainer container,
            IEventAggregator eventAggregator,
            IUserSettingSynchronization userSettingSynchronization,
            ILoginService loginService,
            ISettingsSafe settingsSafe,
            IPersonalFilesRepository personalFilesRepository)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            this.userSettingSynchronization = userSettingSynchronization;
            this.loginService = loginService;
            this.settingsSafe = settingsSafe;
            this.personalFilesRepository = personalFilesRepository;

            // SessionId 0 means there is no database connection. In that case ReadConnectionData,
            // SaveConnectionData and MigrateConnectionSettings do nothing, so SaveConnectionData
            // also publishes no events.
            this.sessionData = this.container.Resolve<ISessionData>();

            // Both objects start empty, so the getters return an object even when
            // ReadConnectionData returns early.
            this.adminConnectionData = new ServiceConnectionData();
            this.userConnectionData = new ServiceConnectionData();

            // The token is kept so that Dispose can unsubscribe the handler.
            modifyConnectionDataEventToken = eventAggregator.GetEvent<ModifyServiceConnectionDataEvent>().Subscribe(ServiceConnectionDataChanged);

            ReadConnectionData();
        }

        /// <summary>
        /// Only notifications marked Remote lead to a reload; null data and local notifications are
        /// ignored. Any exception from the reload is swallowed, so it never reaches the event
        /// publisher, and the previous data stays in place.
        /// </summary>
        private void ServiceConnectionDataChanged(INotificationData data)
        {
            if (data != null && data.Remote)
            {
                try
                {
                    // The repository context is reloaded first, and then ReadConnectionData builds
                    // both objects from it again.
                    personalFilesRepository.ReloadContext();

                    ReadConnectionData();
                }
                catch
                {
                    
                }
            }
        }

        /// <summary>
        /// Returns the live field. Changes a caller makes through this reference change this
        /// instance, but they are not saved until SaveConnectionData runs.
        /// </summary>
        public IServiceConnectionData GetAdminConnectionData()
        {
            return adminConnectionData;
        }

        public IServiceConnectionData GetUserConnectionData()
        {
            return userConnectionData;
        }

        /// <summary>
        /// Overwrites every admin field. The login name is lowercased, and IsFirstPassword is
        /// always reset to false. The in-memory values change even when the session id is 0, but in
        /// that case SaveConnectionData writes nothing.
        /// </summary>
        public void SetAdminConnectionData(bool isLocalService, string connectionURL, string adminLoginName, string adminPassword,
                long firmId, string localDBConnectionString = null)
        {
            if (this.adminConnectionData == null)
            {
                this.adminConnectionData = new ServiceConnectionData();
            }

            this.adminConnectionData.IsLocalService = isLocalService;
            this.adminConnectionData.ConnectionURL = connectionURL;
            this.adminConnectionData.LoginName = adminLoginName.ToLower();
            this.adminConnectionData.Password = adminPassword.ConvertToSecureString();
            this.adminConnectionData.FirmId = firmId;
            this.adminConnectionData.IsFirstPassword = false;
            this.adminConnectionData.LocalDBConnectionString = localDBConnectionString;

            SaveConnectionData();
        }

        /// <summary>
        /// Saves the users straight to the repository, without going through SaveConnectionData.
        /// With sendNotification set, it publishes the same two events that SaveConnectionData
        /// publishes.
        /// </summary>
        public void SetLocaDbUsers(string ssDbAdminName, string ssDbAdminPassword, string ssDbUserName, string ssDbUserPassword, bool sendNotification = false)
        {
            LocalDbConnectionUsers user = new LocalDbConnectionUsers(ssDbAdminName, ssDbAdminPassword, ssDbUserName, ssDbUserPassword);
            personalFilesRepository.SaveLocalDbUser(user);

            if (sendNotification)
            {
                // A notification of this type with an operation of Update is what
                // PersonalFilesSettingsNotificationPlugin turns into
                // ModifyServiceConnectionDataEvent.
                INotificationData notifyData = new NotificationData() { Id = 0, Operation = OperationType.Update, TypeOfObject = typeof(IServiceConnectionData) };
                eventAggregator.GetEvent<GlobalNotificationEvent>().Publish(notifyData);

                eventAggregator.GetEvent<PersonalFilesSettingsChangedEvent>().Publish(new object());
            }
        }

        public ILocalDbConnectionUsers GetLocalDbUsers()
        {
            return personalFilesRepository.ReadLocalDbUser();
        }

        /// <summary>
        /// Does nothing unless an admin login name is set. The password is changed only when a
        /// mapping exists for the lowercased login and its Login equals the stored LoginName
        /// exactly, which holds for names stored through SetAdminConnectionData because it
        /// lowercases them. SaveConnectionData runs either way, even when no mapping matched.
        /// </summary>
        public void SetNewPasswordForAdmin(string adminPassword, bool setFirstPassword = false)
        {
            if (this.adminConnectionData != null && !string.IsNullOrEmpty(this.adminConnectionData.LoginName))
            {
                var mappingData = userSettingSynchronization.GetMapingDataForLoginPersonalFiles(this.adminConnectionData.LoginName.ToLower());
                if (null != mappingData && this.adminConnectionData != null && this.adminConnectionData.LoginName == mappingData.Login)
                {
                    this.adminConnectionData.Password = adminPassword.ConvertToSecureString();
                    this.adminConnectionData.IsFirstPassword = setFirstPassword;
                }

                SaveConnectionData();
            }
        }

        public void RealoadConnectionData()
        {
            ReadConnectionData();
        }

        /// <summary>
        /// Returns true when either of the two older entries existed, even if copying it failed.
        /// Migration only starts when the PersonalFiles setting value is not positive, which is the
        /// opposite of the check in ReadConnectionData, and it needs a live session. The admin
        /// entry and the local database users entry are handled in separate try blocks, so a
        /// failure in the first does not stop the second.
        /// </summary>
        public bool MigrateConnectionSettings()
        {
            bool isSettingUpdated = false;
            bool exists;
            IServiceConnectionData defaultData;

            if (this.settingsSafe.GetValue(0, SettingsType.PersonalFiles, 0) > 0)
            {
                return false;
            }

            if (this.sessionData.SessionId == 0)
            {
                return false;
            }

            try
            {
                // Registered before the config is loaded, so that types stored under the older
                // assembly names resolve to the assemblies loaded now. Each removal below builds a
                // new delegate, which still removes the handler because delegates compare by
                // target and method. Removing a handler that is no longer registered does nothing.
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(assemblyResolve);

                DALFInitialization.LoadDatabaseConfig();

                // Any exception in this block lands in the outer catch, which resets both
                // connection objects to empty ones.
                SCTUtility.Verify(FConfig.EntityExists(AdminConnectionDataGuid.ToString(), ConfigEntryScope.WholeApplication, out exists));
                if (exists)
                {
                    isSettingUpdated = true;
                    bool isSaved = true;
                    try
                    {
                        // The first attempt deserializes the entry straight into the admin field
                        // as the interface type.
                        SCTUtility.Verify(FConfig.GetEntityValue<IServiceConnectionData>(AdminConnectionDataGuid.ToString(), ConfigEntryScope.WholeApplication, out this.adminConnectionData));
                    }
                    catch
                    {
                        isSaved = false;
                    }
                    finally
                    {
                        // The resolver is removed here and added again for the fallback read; the
                        // outer finally removes it once more.
                        AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(assemblyResolve);
                    }

                    if (!isSaved)
                    {
                        object obj = null;
                        try
                        {
                            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(assemblyResolve);

                            SCTUtility.Verify(FConfig.GetEntityValue(AdminConnectionDataGuid.ToString(), ConfigEntryScope.WholeApplication, out obj));

                            // Fallback when the typed read failed: the entry is read as a plain
                            // object and copied onto a new ServiceConnectionData.
                            this.adminConnectionData = new ServiceConnectionData();

                            var parentType = this.adminConnectionData.GetType();

                            // Properties are copied by name onto ServiceConnectionData. A source
                            // property with no matching target is skipped; any other failure
                            // leaves the old entry in place.
                            foreach (PropertyInfo pi1 in obj.GetType().GetProperties())
                            {
                                PropertyInfo pi2 = parentType.GetProperty(pi1.Name);
                                if (pi2 != null && pi1.CanRead && pi2.CanWrite)
                                {
                                    object o = pi1.GetValue(obj);
                                    pi2.SetValue(this.adminConnectionData, o);
                                }
                            }
                        }
                        catch
                        {
                            // Setting exists to false blocks the save step below, so the old entry
                            // is kept.
                            exists = false;
                        }

                    }
                }

                // The admin data is compared with a new ServiceConnectionData. When they are
                // equal, nothing is saved and the old entry is not cleared.
                defaultData = new ServiceConnectionData();

                if (this.adminConnectionData != null && !this.adminConnectionData.Equals(defaultData) && exists) 
                {
                    // The order of steps is: migrate the users, save the connection, clear the old
                    // entry by setting it to null, then persist the config. Because the entry is
                    // cleared only after the save has succeeded, a failure part way leaves it in
                    // place for the next run.
                    this.userSettingSynchronization.MigrateSettingsUsers();

                    SaveConnectionData();

                    SCTUtility.Verify(FConfig.SetEntityValue(AdminConnectionDataGuid.ToString(), null, ConfigEntryScope.WholeApplication));

                    SCTUtility.Verify(DALFInitialization.SaveDatabaseConfig());
                }
            }
            catch
            {
                // Any failure while migrating the admin entry leaves both objects empty.
                this.userConnectionData = new ServiceConnectionData();
                this.adminConnectionData = new ServiceConnectionData();
            }
            finally
            {
                // Published whether or not the admin migration succeeded.
                eventAggregator.GetEvent<PersonalFilesSettingsChangedEvent>().Publish(new object());
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(assemblyResolve);
            }

            // The local database users are migrated on their own, whatever happened to the admin
            // entry.
            try
            {
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(assemblyResolve);

                SCTUtility.Verify(FConfig.EntityExists(localDbUsersGuid.ToString(), ConfigEntryScope.WholeApplication, out exists));
                if (exists)
                {
                    isSettingUpdated = true;
                    bool isSaved = true;
                    LocalDbConnectionUsers users = null;

                    try
                    {
                        // The first attempt deserializes the entry straight into
                        // LocalDbConnectionUsers.
                        SCTUtility.Verify(FConfig.GetEntityValue(localDbUsersGuid.ToString(), ConfigEntryScope.WholeApplication, out users));
                    }
                    catch
                    {
                        isSaved = false;
                    }
                    finally
                    {
                        AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(assemblyResolve);
                    }

                    if (!isSaved)
                    {
                        // The fallback reads four properties by their names and turns the
                        // SecureString passwords into plain strings for the constructor. A
                        // property that is missing leaves an empty string. If SSDBAdmin or
                        // SSDBUser is null, ToString throws, the empty catch leaves isSaved false,
                        // and the entry stays.
                        object obj = null;
                        try
                        {
                            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(assemblyResolve);

                            SCTUtility.Verify(FConfig.GetEntityValue(localDbUsersGuid.ToString(), ConfigEntryScope.WholeApplication, out obj));

                            users = new LocalDbConnectionUsers();

                            Type parentType = users.GetType();
                            
                            string ssDbAdmin = string.Empty;
                            string ssDbAdminPassword = string.Empty;
                            string ssDbUser = string.Empty;
                            string ssDbUserPassword = string.Empty;

                            foreach (PropertyInfo pi1 in obj.GetType().GetProperties())
                            {
                                if (pi1.Name == "SSDBAdmin")
                                {
                                    ssDbAdmin = pi1.GetValue(obj).ToString();
                                }
                                else if (pi1.Name == "SSDBAdminPassword")
                                {
                                    SecureString t1 = (SecureString)pi1.GetValue(obj);
                                    if (t1 != null)
                                    {
                                        ssDbAdminPassword = t1.ConvertToUnsecureString();
                                    }
                                }
                                else if (pi1.Name == "SSDBUser")
                                {
                                    ssDbUser = pi1.GetValue(obj).ToString();
                                }
                                else if (pi1.Name == "SSDBUserPassword")
                                {
                                    SecureString t2 = (SecureString)pi1.GetValue(obj);
                                    if (t2 != null)
                                    {
                                        ssDbUserPassword = t2.ConvertToUnsecureString();
                                    }
                                }
                            }

                            users = new LocalDbConnectionUsers(ssDbAdmin, ssDbAdminPassword, ssDbUser, ssDbUserPassword);
                            isSaved = true;

                        }
                        catch { }
                    }

                    // This runs only when one of the reads succeeded; otherwise the old entry is kept.
                    if (isSaved)
                    {
                        // Saves the users, clears the old entry, then persists the config, in the
                        // same order as the admin migration.
                        this.personalFilesRepository.SaveLocalDbUser(users);

                        SCTUtility.Verify(FConfig.SetEntityValue(localDbUsersGuid.ToString(), null, ConfigEntryScope.WholeApplication));

                        SCTUtility.Verify(DALFInitialization.SaveDatabaseConfig());
                    }
                }
            }
            catch
            {
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(assemblyResolve);
            }

            return isSettingUpdated;
        }

        /// <summary>
        /// Runs only when the PersonalFiles setting value is nonzero and a session exists. The
        /// early returns come before the try block, so they publish no event. Inside the try block,
        /// the settings-changed event is always published, even after a failure has reset both
        /// objects.
        /// </summary>
        private void ReadConnectionData()
        {
            if (this.settingsSafe.GetValue(0, SettingsType.PersonalFiles, 0) == 0)
            {
                // Jeżeli instalacja nie ma włączonego Moduly PersonalFiles, reszta funkcji jest pomijana
                return;
            }

            if (this.sessionData.SessionId == 0)
            {
                // Jeżeli nie ma połączenia z bazą danych -> wychodzimy.
                return;
            }

            try
            {
                // If the repository returns null, the admin field becomes null and the user data
                // keeps its old values.
                this.adminConnectionData = this.personalFilesRepository.ReadAdminConnection();

                if (this.adminConnectionData != null)
                {
                    this.userConnectionData.IsLocalService = this.adminConnectionData.IsLocalService;
                    this.userConnectionData.ConnectionURL = this.adminConnectionData.ConnectionURL;
                    this.userConnectionData.FirmId = this.adminConnectionData.FirmId;
                    this.userConnectionData.LocalDBConnectionString = this.adminConnectionData.LocalDBConnectionString;

                    var generalMappingData = userSettingSynchronization.GetCurrentUserMapingData();

                    if (null != generalMappingData)
                    {
                        // Lowercased so it matches the case-insensitive check against the admin
                        // login in SaveConnectionData.
                        this.userConnectionData.LoginName = generalMappingData.Login.ToLower();
                        this.userConnectionData.Password = generalMappingData.PasswordPersonalFiles;
                    }
                    else
                    {
                        // When the current user has no mapping, the user data keeps the service
                        // fields but has an empty login and an empty password.
                        this.userConnectionData.LoginName = String.Empty;
                        this.userConnectionData.Password = string.Empty.ConvertToSecureString();
                    }

                }
            }
            catch
            {
                this.userConnectionData = new ServiceConnectionData();
                this.adminConnectionData = new ServiceConnectionData();
            }
            finally
            {
                eventAggregator.GetEvent<PersonalFilesSettingsChangedEvent>().Publish(new object());
            }
        }

        /// <summary>
        /// Maps the two PersonalFiles or Common assembly names onto the assemblies that hold
        /// ServiceConnectionData and this class. For example, a request for
        /// "PrilaDex.Payroll.PersonalFiles.BusinessLayer, Version=…" gives assemblyName
        /// "PrilaDex.Payroll.Common.BusinessLayer". An assembly already loaded under that simple
        /// name is returned first. Otherwise the assembly is loaded by the full name of the
        /// assembly that contains the type. Any other name returns null, so the handler does not
        /// resolve it.
        /// </summary>
        private Assembly assemblyResolve(object sender, ResolveEventArgs args)
        {
            AssemblyName name = new AssemblyName(args.Name);
            string assemblyName = string.Empty;
            string assemblyFullName = string.Empty;

            if (name.Name == "PrilaDex.Payroll.PersonalFiles.BusinessLayer" || name.Name == "PrilaDex.Payroll.Common.BusinessLayer")
            {
                assemblyName = "PrilaDex.Payroll.Common.BusinessLayer";
                assemblyFullName = typeof(ServiceConnectionData).Assembly.FullName;
            }
            else if (name.Name == "PrilaDex.Payroll.PersonalFiles.ApplicationLayer" || name.Name == "PrilaDex.Payroll.Common.ApplicationLayer")
            {
                assemblyName = "PrilaDex.Payroll.Common.ApplicationLayer";
                assemblyFullName = typeof(PersonalFilesSettings).Assembly.FullName;
            }

            if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(assemblyName))
            {
                return null;
            }

            Assembly r = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName);
            if (r != null)
            {
                return r;
            }

            return Assembly.Load(new AssemblyName(assemblyFullName));
        }

        /// <summary>
        /// Writes the admin data and copies its service fields onto the user data. If the admin
        /// login has a mapping, that user's password is set to the admin password, and it is also
        /// copied into the user data when the current login equals the admin login, ignoring case.
        /// If there is no such mapping and the current user has no mapping either, the current user
        /// is registered with the admin credentials and the user data takes them. If the admin
        /// login is unmapped but the current user is mapped, only the service fields change. Both
        /// change events are then published.
        /// </summary>
        private void SaveConnectionData()
        {
            if (this.sessionData.SessionId == 0)
            {
                return;
            }

            if (this.adminConnectionData == null)
            {
                // Replaces a null admin field, which ReadConnectionData can leave behind, before
                // it is saved.
                this.adminConnectionData = new ServiceConnectionData();
            }

            this.personalFilesRepository.SaveAdminConnection(this.adminConnectionData);

            this.userConnectionData.IsLocalService = this.adminConnectionData.IsLocalService;
            this.userConnectionData.ConnectionURL = this.adminConnectionData.ConnectionURL;
            this.userConnectionData.FirmId = this.adminConnectionData.FirmId;
            this.userConnectionData.LocalDBConnectionString = this.adminConnectionData.LocalDBConnectionString;

            var generalMappingData = userSettingSynchronization.GetCurrentUserMapingData();

            var mappingData = userSettingSynchronization.GetMapingDataForLoginPersonalFiles(this.adminConnectionData.LoginName.ToLower());

            if (null != mappingData)
            {
                userSettingSynchronization.SetNewPasswordForUser(mappingData.IdKiP, this.adminConnectionData.Password, false);

                if (this.userConnectionData.LoginName.ToLower() == this.adminConnectionData.LoginName.ToLower())
                {
                    this.userConnectionData.Password = this.adminConnectionData.Password;
                }
            }
            else
            {
                if (null == generalMappingData)
                {
                    userSettingSynchronization.AddChangeNewUser(this.loginService.CurrentUser.Id, Guid.Empty, this.adminConnectionData.Password, this.adminConnectionData.LoginName.ToLower());

                    this.userConnectionData.LoginName = this.adminConnectionData.LoginName.ToLower();
                    this.userConnectionData.Password = this.adminConnectionData.Password;
                }
            }

            INotificationData data = new NotificationData() { Id = 0, Operation = OperationType.Update, TypeOfObject = typeof(IServiceConnectionData) };
            eventAggregator.GetEvent<GlobalNotificationEvent>().Publish(data);

            eventAggregator.GetEvent<PersonalFilesSettingsChangedEvent>().Publish(new object());
        }

        /// <summary>
        /// Unsubscribes only when called from Dispose and only the first time; after that the flag
        /// turns any further call into a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (eventAggregator != null && modifyConnectionDataEventToken != null)
                    {
                        eventAggregator.GetEvent<ModifyServiceConnectionDataEvent>().Unsubscribe(modifyConnectionDataEventToken);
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
    }
}
