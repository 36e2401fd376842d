/*
 * Keeps the mapping between local users and their PersonalFiles accounts, storing it through
 * IPersonalFilesRepository. Local users are identified by an integer id or as the login service's
 * current user; each account has a GUID, a lowercase login, a password held as SecureString and a
 * first-login flag. Methods that change the mapping, apart from MigrateSettingsUsers, publish a
 * GlobalNotificationEvent afterwards so other terminals can refresh. MigrateSettingsUsers moves
 * mapping data kept in a global configuration entry into the repository and then clears that
 * entry. UserPermissionPersonalFiles relies on GetCurrentUserIdPersonalFiles to identify the
 * caller for its admin check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using Microsoft.Practices.Prism.Events;
using PrilaDex.Common.Tools;
using Lorvomex.Common.DAL;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Notifications.Interfaces;
using PrilaDex.Payroll.Notifications.Interfaces.Events;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using Lorvomex.Common.Defs;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class UserSettingSynchronization: IUserSettingSynchronization
    {
        ILoginService loginService;
        IEventAggregator eventAggregator;
        ISettingsSafe settingsSafe;
        IPersonalFilesRepository personalFilesRepository;

        /// <summary>
        /// Key of the global configuration entry that MigrateSettingsUsers reads and then clears.
        /// </summary>
        private static readonly Guid SynchronizationUsersGuid = new Guid("F43394D4-30BB-4BEE-AF19-9F0CEC63D639");
        public UserSettingSynchronization(ILoginService LoginService, IEventAggregator EventAggregator, 
            ISettingsSafe settingsSafe, IPersonalFilesRepository personalFilesRepository)
        {
            this.eventAggregator = EventAggregator;
            this.loginService = LoginService;
            this.settingsSafe = settingsSafe;

            this.personalFilesRepository = personalFilesRepository;
        }

        public void SendEventToRefreshAnotherTerminals()
        {
            // The message names no specific object: Id 0, Operation Other and the
            // IServiceConnectionData type are all that receivers get.
            var message = new NotificationData { Id = 0, Operation = OperationType.Other, TypeOfObject = typeof(IServiceConnectionData) };
            eventAggregator.GetEvent<GlobalNotificationEvent>().Publish(message);
        }

        public void MigrateSettingsUsers()
        {
            bool existsKey;
            // Nothing happens unless the global entry exists.
            SCTUtility.Verify(FConfig.EntityExists(SynchronizationUsersGuid.ToString(), ConfigEntryScope.Global, out existsKey));
            if (existsKey)
            {
                var listData = new List<UserMappingData>();

                bool readDataCorrect = true;
                try
                {
                    // The first attempt reads the entry directly as List<UserMappingData>; any
                    // exception switches to the reflection fallback below.
                    SCTUtility.Verify(FConfig.GetEntityValue<List<UserMappingData>>(SynchronizationUsersGuid.ToString(), ConfigEntryScope.Global, out listData));
                }
                catch (Exception e)
                {
                    readDataCorrect = false;
                }

                if (!readDataCorrect)
                {
                    try
                    { 
                        listData = new List<UserMappingData>();
                        object emptyDataBind;
                        // The fallback reads the value untyped and accepts it only if its type is
                        // a constructed List<T>, whatever T is.
                        SCTUtility.Verify(FConfig.GetEntityValue(SynchronizationUsersGuid.ToString(), ConfigEntryScope.Global, out emptyDataBind));
                        if (emptyDataBind.GetType().IsGenericType && emptyDataBind.GetType().GetGenericTypeDefinition().Name == "List`1")
                        {
                            // Count and the indexer are reached by reflection because the element
                            // type is not known at compile time.
                            var count = (int)emptyDataBind.GetType().GetProperty("Count").GetValue(emptyDataBind, null);
                            for (var i = 0; i < count; i++)
                            {
                                var arg = new object[] { i };
                                var data = emptyDataBind.GetType().GetProperty("Item").GetValue(emptyDataBind, arg);
                                if (data != null)
                                {
                                    var newMappingData = new UserMappingData();

                                    var typeNewMappingData = newMappingData.GetType();
                                    var listPropertyInfo = data.GetType().GetProperties();
                                    if (listPropertyInfo != null)
                                    {
                                        foreach (var propertyInfoUsers in listPropertyInfo)
                                        {
                                            // Copies by property name: a source property is used
                                            // only when UserMappingData has a writable property of
                                            // the same name. Null values are skipped, so those
                                            // properties keep their defaults.
                                            var propertyInfoNewMappingData = typeNewMappingData.GetProperty(propertyInfoUsers.Name);
                                            if (propertyInfoNewMappingData != null && propertyInfoUsers.CanRead && propertyInfoNewMappingData.CanWrite)
                                            {
                                                var dataValue = propertyInfoUsers.GetValue(data);
                                                if(dataValue != null)
                                                {
                                                    propertyInfoNewMappingData.SetValue(newMappingData, dataValue);
                                                }
                                            }
                                        }
                                        // An element is added even when no property matched,
                                        // giving a UserMappingData with default values.
                                        listData.Add(newMappingData);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // If the fallback also fails, listData is null, nothing is migrated and
                        // the entry stays in place for a later call.
                        listData = null;
                    }
                }


                if (listData != null)
                {
                    foreach (var userMappingData in listData.Cast<IUserMappingData>().ToList())
                    {
                        personalFilesRepository.SaveUserData(userMappingData);
                    }

                    // The entry is cleared and the configuration saved only after every item has
                    // been passed to the repository.
                    SCTUtility.Verify(FConfig.SetEntityValue(SynchronizationUsersGuid.ToString(), null, ConfigEntryScope.Global));
                    SCTUtility.Verify(DALFInitialization.SaveDatabaseConfig());
                }
            }
        }

        public void CleanListPersonalFilesList()
        {
            // Resets the FirstPersonalFilesType setting to 0 before every stored mapping is
            // dropped.
            settingsSafe.SetValue(0, SettingsType.FirstPersonalFilesType, 0);

            personalFilesRepository.RemoveAllUsers();
            SendEventToRefreshAnotherTerminals();
        }
        #region Методы для работы с комунальными
        public string GetCurrentUserPasswordPersonalFiles()
        {
            // Looks up the mapping by the logged-in user's id and returns the password as a plain
            // string, or an empty string when the user has no mapping.
            var userMapping = personalFilesRepository.ReadUserForUserID(loginService.CurrentUser.Id);
            if (userMapping != null)
            {
                return userMapping.PasswordPersonalFiles.ConvertToUnsecureString();
            }
            else
            {
                return string.Empty;
            }
        }

        public string GetPasswordPersonalFilesForUser(int idKiPUser)
        {
            var userMapping = personalFilesRepository.ReadUserForUserID(idKiPUser);
            if (userMapping != null)
            {
                return userMapping.PasswordPersonalFiles.ConvertToUnsecureString();
            }
            else
            {
                return string.Empty;
            }
        }

        public List<IUserMappingData> GetListMappingUsers()
        {
            return personalFilesRepository.ReadUserList();
        }

        public Guid GetCurrentUserIdPersonalFiles()
        {
            // Guid.Empty stands for no mapping. The permission checks in
            // UserPermissionPersonalFiles return false for it, so an unmapped user fails every
            // admin gate.
            var userMapping = personalFilesRepository.ReadUserForUserID(loginService.CurrentUser.Id);
            if (userMapping != null)
            {
                return userMapping.IdPersonalFiles;
            }
            else
            {
                return Guid.Empty;
            }
        }

        public Guid GetUserIdPersonalFilesForUser(int idKiPUser)
        {
            var userMapping = personalFilesRepository.ReadUserForUserID(idKiPUser);
            if (userMapping != null)
            {
                return userMapping.IdPersonalFiles;
            }
            return Guid.Empty;
        }

        public List<Guid> GetUsersGuidPersonalFilesForUser(List<int> idKiPUsers)
        {
            var getUsers = personalFilesRepository.ReadUserForListUserID(idKiPUsers);
            // Returns null rather than an empty list when no user is found; the GUIDs follow the
            // order the repository returns.
            if (getUsers?.Count > 0)
            {
                return getUsers.Select(x => x.IdPersonalFiles).ToList();
            }
            return null;
        }

        public bool IsFirstPassword()
        {
            // An unmapped current user counts as not needing a first password.
            var userMapping = personalFilesRepository.ReadUserForUserID(loginService.CurrentUser.Id);
            if(userMapping != null)
            {
                return userMapping.IsFirst;
            }
            return false;
        }

        public bool ChangePasswordForCurrentUser(SecureString newPassword)
        {
            return SetNewPasswordForUser(loginService.CurrentUser.Id, newPassword);            
        }

        public bool AddChangeNewUser(int idUserKip, Guid idUserPersonalFiles, SecureString newPassword, string login)
        {
            // Data stored for this id and the lowercased login is removed first; then a fresh
            // mapping is saved with IsFirst set.
            RemoveUser(idUserKip, login.ToLower());
            personalFilesRepository.SaveUserData(new UserMappingData()
            {
                IdKiP = idUserKip,
                IdPersonalFiles = idUserPersonalFiles,
                PasswordPersonalFiles = newPassword,
                IsFirst = true,
                Login = login.ToLower(),
            });
            // RemoveUser has already published one refresh event, so this method publishes two.
            // The result is always true, whatever the repository did.
            SendEventToRefreshAnotherTerminals();
            return true;
        }

        public void RemoveUser(int idUserKip, string loginPersonalFiles = null)
        {
            personalFilesRepository.RemoveUser(idUserKip, loginPersonalFiles);
            SendEventToRefreshAnotherTerminals();
        }

        public void SetGuidForLoginPersonalFiles(Guid idUserPersonalFiles, string login)
        {
            personalFilesRepository.SetGuidForLoginPersonalFiles(idUserPersonalFiles, login);
            SendEventToRefreshAnotherTerminals();
        }

        public bool SetNewPasswordForUser(int idUserKip, SecureString newPassword, bool isResetPassword = false)
        {
            var resultPassword = personalFilesRepository.ChangePasswordForUser(idUserKip, newPassword, isResetPassword);
            // The refresh event is published whether or not the password change succeeded.
            SendEventToRefreshAnotherTerminals();

            return resultPassword;
        }

        public IUserMappingData GetCurrentUserMapingData()
        {
            return personalFilesRepository.ReadUserForUserID(loginService.CurrentUser.Id);
        }

        public IUserMappingData GetMapingDataForUser(int idKipUser)
        {
            return personalFilesRepository.ReadUserForUserID(idKipUser);
        }

        public IUserMappingData GetMapingDataForLoginPersonalFiles(string login)
        {
            // The login is lowercased to match the form AddChangeNewUser stores.
            return personalFilesRepository.ReadUserByLogin(login.ToLower());
        }
        #endregion
    }
}
