/*
 * Manages accounts on the remote personal-files service and keeps the local user-setting
 * synchronization store in step with them. Most operations ask the connection manager for a user
 * client, stop when it is null, check that the current user has a non-empty remote id and admin
 * permission, call the remote client, and only after remote success update the local mapping or
 * stored password. The permission and activity methods skip the client and pass local ids, mapped
 * to remote Guids, to the permission service. When the object is built, and on every
 * ConnectionManagerChangedEvent, the logins of both connections are checked so that the local
 * mapping holds the matching remote Guid. Dispose removes that event handler.
 */
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.PersonalFiles.Interfaces.Events;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Security;
using PrilaDex.Common.Tools;
using Lorvomex.Common.Users;
using PersonalFilesApi.Client;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class UserManager : IUserManager, IDisposable
    {
        /// <summary>
        /// Used to resolve IPersonalFilesSettings and IUserSettingSynchronization at the moment
        /// they are needed, rather than holding them as fields.
        /// </summary>
        private IUnityContainer container;
        private IConnectionManager connectionManager;
        private IUserPermissionPersonalFiles userPermissionPersonalFiles;
        private ILoginService loginService;
        private IEventAggregator eventAggregator;
        private IUserSettingSynchronization userSettingSynchronization;
        /// <summary>
        /// Set in the constructor. Dispose checks it before unsubscribing, so the handler is
        /// removed only if the subscription was made.
        /// </summary>
        private SubscriptionToken connectionManagerChangedEventToken;
        /// <summary>
        /// Makes Dispose(bool) do its work only once, however many times it is called.
        /// </summary>
        private bool disposedValue;
        public UserManager(IUnityContainer container, IConnectionManager connectionManager, IUserPermissionPersonalFiles UserPermissionPersonalFiles,
             ILoginService LoginService, IUserSettingSynchronization UserSettingSynchronization, IEventAggregator eventAggregator)
        {
            this.container = container;

            this.connectionManager = connectionManager;
            this.userPermissionPersonalFiles = UserPermissionPersonalFiles;
            this.loginService = LoginService;
            this.userSettingSynchronization = UserSettingSynchronization;
            this.eventAggregator = eventAggregator;
            // PublisherThread makes the handler run synchronously on whatever thread publishes the
            // event. The GUID check therefore finishes before the publisher goes on.
            this.connectionManagerChangedEventToken = eventAggregator.GetEvent<ConnectionManagerChangedEvent>().Subscribe(connectionManagerChanged, ThreadOption.PublisherThread);
            // The mapping is repaired once at construction, without waiting for the first
            // connection change.
            CheckEmptyGuid();
        }
        #region EventHandler

        /// <summary>
        /// The event payload is ignored. Any connection change starts a full recheck of both
        /// logins.
        /// </summary>
        private void connectionManagerChanged(object obj)
        {
            CheckEmptyGuid();
        }
        #endregion
        #region Methodes
        /// <summary>
        /// Checks the login of the normal connection first and then the admin one. Each call does
        /// nothing when the admin client is null or the login is null or empty.
        /// </summary>
        private void CheckEmptyGuid()
        {
            CheckValidUserGuid(connectionManager.GetConnectionLogin(false));
            CheckValidUserGuid(connectionManager.GetConnectionLogin(true));
        }

        /// <summary>
        /// May return null when there is no connection. Each call asks the connection manager
        /// again, so callers check the result before they use it.
        /// </summary>
        private UserCli GetUserClient(bool asAdmin = false)
        {
            return connectionManager.GetUserClient(asAdmin);
        }
         

        /// <summary>
        /// Zmiana hasła przez użytkownika
        /// </summary>
        /// <param name="newPassword"></param>
        /// <returns>true jeżeli zmieniono hasło</returns>
        public bool ChangePasswordForCurrentUser(SecureString newPassword)
        {
            // Both the remote id of the current user and its stored password are needed to build
            // the change request. Without either, nothing is sent.
            if (this.GetUserClient() == null)
                return false;
            if (userSettingSynchronization.GetCurrentUserIdPersonalFiles() == Guid.Empty)
                return false;

            var passwordChange = new UserPasswordChange();
            passwordChange.UserId = userSettingSynchronization.GetCurrentUserIdPersonalFiles();
            // The old password is read from the local store, keyed by loginService.CurrentUser.Id.
            // It is not supplied by the user.
            passwordChange.OldPassword = userSettingSynchronization.GetPasswordPersonalFilesForUser(this.loginService.CurrentUser.Id);
            // NewPassword and NewPassword2 carry the same value, as a confirmation pair. Both hold
            // a plain-string copy of the SecureString.
            passwordChange.NewPassword = passwordChange.NewPassword2 = newPassword.ConvertToUnsecureString();

            // && short-circuits, so the locally stored password changes only after the remote
            // change succeeds. If the local update fails after that, the method returns false even
            // though the remote password has already changed.
            return (this.GetUserClient().ChangePassword(passwordChange).Success && userSettingSynchronization.ChangePasswordForCurrentUser(newPassword));
        }
        /// <summary>
        /// Pobiera użytkownika elektronicznych teczek
        /// </summary>
        /// <param name="externalId">Id pracownika w systemie gamma</param>
        /// <returns>Użytkownik danego pracownika</returns>
        public User GetPersonalFilesUser(int externalId)
        {
            // The lookup uses the admin client.
            var userClient = GetUserClient(true);
            if (userClient == null)
                return null;
            // The numeric id goes to the service as its decimal string, so 42 is sent as "42".
            var responseMessageWithUser = userClient.GetUserByExternalId(externalId.ToString());
            // A missing client and a failed lookup both give null, so callers cannot tell them
            // apart.
            if (responseMessageWithUser.Success)
            {
                return responseMessageWithUser.Data;
            }
            else
                return null;
        }

        public List<User> GetAllPersonalFilesUsers()
        {
            var userClient = GetUserClient(true);
            if (userClient == null)
                return null;
            // Unlike GetPersonalFilesUser, this checks that the response and its Data are non-null
            // instead of checking the Success flag.
            var resMsgWithListUsers = userClient.GetAllUsers();
            if (resMsgWithListUsers != null && resMsgWithListUsers.Data != null)
            {
                return resMsgWithListUsers.Data;
            }
            return null;
        }

        /// <summary>
        /// Resetuje hasło dla ustaleneikej osoby
        /// </summary>
        /// <param name="idKiPUser">Id użytkownika kP</param>
        /// <returns>true jeżeli zresetowano hasło</returns>
        public bool ResetPassowrdForUser(int idKiPUser)
        {
            if (GetUserClient() == null)
                return false;
            // A reset needs a current remote id, a remote id mapped for the target user, and admin
            // permission for the current user. Any failed check returns false without a remote
            // call.
            if (userSettingSynchronization.GetCurrentUserIdPersonalFiles() == Guid.Empty
                || userSettingSynchronization.GetUserIdPersonalFilesForUser(idKiPUser) == Guid.Empty
                || !userPermissionPersonalFiles.CheckIPersonalFilesHasAdminPermission(userSettingSynchronization.GetCurrentUserIdPersonalFiles()))
                return false;
            // The password is generated before the lookup. If the lookup fails, it is discarded.
            SecureString newPassword = GenerateRandomPassword();
            // The remote account is found by the Guid that the local mapping stores for idKiPUser.
            var responseMessageWithUser = GetUserClient().GetUserById(userSettingSynchronization.GetUserIdPersonalFilesForUser(idKiPUser).ToString());
            if (responseMessageWithUser.Success)
            {
                // The new password is written onto the fetched user object, and that object is
                // then sent to ResetUserPassword.
                responseMessageWithUser.Data.Password = newPassword.ConvertToUnsecureString();
                if (GetUserClient().ResetUserPassword(responseMessageWithUser.Data).Success)
                {
                    // When the reset account is the one the admin connection logs in with, the new
                    // password is also saved in the personal-files settings, so that connection
                    // goes on using the current credentials.
                    if (connectionManager.GetConnectionLogin(true) == responseMessageWithUser.Data.Login)
                        container.Resolve<IPersonalFilesSettings>().SetNewPasswordForAdmin(newPassword.ConvertToUnsecureString(), true);
                    
                    // After a successful remote reset, the result is whatever the local store
                    // returns when it saves the new password.
                    return userSettingSynchronization.SetNewPasswordForUser(idKiPUser, newPassword, true);
                }
            }
            return false;
        }

        /// <summary>
        /// Metoda, dla użytkowników, których pobrano z e-Teczki
        /// </summary>
        /// <param name="pfUser"></param>
        /// <returns></returns>
        public bool ResetPassowrdForUser(User pfUser)
        {
            // Takes a user object that came straight from the remote service, so the reset itself
            // needs no local mapping. The local password is updated only when the user is linked
            // through ExternalId.
            var userClient = GetUserClient();
            if (userClient == null)
                return false;
            // The admin-permission check here is made on the current user, not on the target user.
            if (pfUser.Id == Guid.Empty || !userPermissionPersonalFiles.CheckIPersonalFilesHasAdminPermission(userSettingSynchronization.GetCurrentUserIdPersonalFiles()))
                return false;

            SecureString newPassword = GenerateRandomPassword();
            // Writes the new plain password into the caller's pfUser object.
            pfUser.Password = newPassword.ConvertToUnsecureString();

            if (userClient.ResetUserPassword(pfUser).Success)
            {
                // An ExternalId of zero or less means no local user is linked. The remote reset
                // has then already happened, but the method returns false.
                if (pfUser.ExternalId > 0)
                {
                    // Resolves an IUserSettingSynchronization from the container. Inside this
                    // block the local variable hides the field of the same name.
                    var userSettingSynchronization =
                        container.Resolve<IUserSettingSynchronization>();
                    var entryData = userSettingSynchronization.GetMapingDataForUser(pfUser.ExternalId);
                    // The admin settings are updated only when a mapping exists for the external
                    // id and its login is the admin connection login.
                    if (entryData !=null && connectionManager.GetConnectionLogin(true) == entryData.Login)
                        container.Resolve<IPersonalFilesSettings>().SetNewPasswordForAdmin(newPassword.ConvertToUnsecureString(), true);

                    return userSettingSynchronization.SetNewPasswordForUser(pfUser.ExternalId, newPassword, true);
                }
            }
            return false;
        }

        /// <summary>
        /// Generates the password with DefaultPasswordPolicy and wraps the result in a
        /// SecureString.
        /// </summary>
        public SecureString GenerateRandomPassword()
        {
            return new DefaultPasswordPolicy().GenerateRandomPassword().ConvertToSecureString();
        }

        /// <summary>
        /// Dodaj lub uaktualnij dane użytkownika
        /// </summary>
        /// <param name="idKiPUser">Id użytkownika kP</param>
        /// <returns>Zwraca użytkownika </returns>
        public User AddUpdateUser(int idKiPUser, string login, SecureString newPassword = null)
        {
            // Unlike the other write methods, this one throws instead of returning false when
            // there is no connection or no admin permission.
            if (GetUserClient() == null)
                throw new Exception("Błąd połączenia do e-Teczki");
            // When no password is given, a random one is generated. Both paths below then set a
            // known password on the account.
            if (newPassword == null)
                newPassword = GenerateRandomPassword();

            if (userSettingSynchronization.GetCurrentUserIdPersonalFiles() == Guid.Empty
                || !userPermissionPersonalFiles.CheckIPersonalFilesHasAdminPermission(userSettingSynchronization.GetCurrentUserIdPersonalFiles()))
                throw new Exception("Użytkownik nie posiada praw administracyjnych e-Teczki");

            // Both lookups run before any change. Together they decide whether an existing login
            // is relinked or a new account is created.
            var responseMessageWithUserByLogin = GetUserClient().GetUserByLogin(login);
            var responseMessageWithUserExternalId = GetUserClient().GetUserByExternalId(idKiPUser.ToString());

            // Relink path: the login already exists on the remote side.
            if (responseMessageWithUserByLogin.Success && responseMessageWithUserByLogin.Data != null)
            {
                // If another account holds this external id, it is unlinked first, so only one
                // remote account carries idKiPUser. For example, if login "anna" is account A and
                // external id 7 sits on account B, then B gets ExternalId 0 and A gets 7.
                if (responseMessageWithUserExternalId.Success && responseMessageWithUserExternalId.Data != null
                    && responseMessageWithUserByLogin.Data.Id != responseMessageWithUserExternalId.Data.Id)
                {
                    responseMessageWithUserExternalId.Data.ExternalId = 0;
                    var resAddUpdateUser = GetUserClient().AddUpdateUser(responseMessageWithUserExternalId.Data);
                    if (!resAddUpdateUser.Success)
                        throw new Exception(resAddUpdateUser.ErrorMsg);
                }

                // An existing login is reused and relinked to this local user. The generated or
                // given password is set on the remote account too, so both sides match.
                responseMessageWithUserByLogin.Data.ExternalId = idKiPUser;
                // The relinked account is saved. Its password is reset only after this save
                // succeeds.
                var responseMessageWithUser =
                    GetUserClient().AddUpdateUser(responseMessageWithUserByLogin.Data);
                if (responseMessageWithUser.Success)
                {
                    // The password is set on the object the save returned, and that object is sent
                    // to ResetUserPassword.
                    responseMessageWithUser.Data.Password = newPassword.ConvertToUnsecureString();
                    var resResetPassword = GetUserClient().ResetUserPassword(responseMessageWithUser.Data);
                    if (!resResetPassword.Success)
                        throw new Exception(resResetPassword.ErrorMsg);
                    if (connectionManager.GetConnectionLogin(true) == responseMessageWithUser.Data.Login)
                        container.Resolve<IPersonalFilesSettings>().SetNewPasswordForAdmin(newPassword.ConvertToUnsecureString(), true);
                    // The local mapping records the remote Id, the password and the lower-cased
                    // login for idKiPUser.
                    userSettingSynchronization.AddChangeNewUser(idKiPUser,
                        responseMessageWithUser.Data.Id, newPassword, login.ToLower());
                    return responseMessageWithUser.Data;
                }
                else
                    throw new Exception(responseMessageWithUser.ErrorMsg);
            }


            // Create path: the login is not found. Any account that still holds this external id
            // is unlinked first, for the same one-to-one reason as in the relink path.
            if (responseMessageWithUserExternalId.Success && responseMessageWithUserExternalId.Data != null)
            {
                responseMessageWithUserExternalId.Data.ExternalId = 0;
                ResponseMessageWithData<User> resMsgdWithUser = GetUserClient().AddUpdateUser(responseMessageWithUserExternalId.Data);
                if (!resMsgdWithUser.Success)
                    throw new Exception(resMsgdWithUser.ErrorMsg);
            }

            // The new object has no Id. The Id in the response is the one stored locally. The
            // login is lower-cased here and in the local mapping, which matches the lower-cased
            // lookups in CheckValidUserGuid.
            User user = new User()
            {
                ExternalId = idKiPUser,
                Password = newPassword.ConvertToUnsecureString(),
                IsActive = true,
                Login = login.ToLower()
            };

            var responseMessage =
                GetUserClient().AddUpdateUser(user);
            if (responseMessage.Success)
            {
                // The local mapping is written only after the remote save succeeds. A failure
                // throws with the service's error message.
                userSettingSynchronization.AddChangeNewUser(idKiPUser, responseMessage.Data.Id, newPassword, login.ToLower());
                return responseMessage.Data;
            }
            else
                throw new Exception(responseMessage.ErrorMsg);
        }

        /// <summary>
        /// Usunięcie użytkownika z e-teczki
        /// </summary>
        /// <param name="idKiPUser">Id użytkownika kP</param>
        /// <returns>true ulsunięto użytkownika</returns>
        public bool RemoveUser(int idKiPUser)
        {
            if (GetUserClient() == null)
                return false;
            // Uses the same three guards as the reset by local id.
            if (userSettingSynchronization.GetCurrentUserIdPersonalFiles() == Guid.Empty
                || userSettingSynchronization.GetUserIdPersonalFilesForUser(idKiPUser) == Guid.Empty
                || !userPermissionPersonalFiles.CheckIPersonalFilesHasAdminPermission(userSettingSynchronization.GetCurrentUserIdPersonalFiles()))
                return false;
            // The account is fetched first, because DeleteUser takes the full user object, and the
            // local removal needs the account's login.
            var responseMessageWithUser = GetUserClient().GetUserById(userSettingSynchronization.GetUserIdPersonalFilesForUser(idKiPUser).ToString());
            if (responseMessageWithUser.Success)
            {
                if (GetUserClient().DeleteUser(responseMessageWithUser.Data).Success)
                {
                    // The local mapping is removed only after the remote delete succeeds.
                    userSettingSynchronization.RemoveUser(idKiPUser, responseMessageWithUser.Data.Login);
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Ustaw nowe hasło
        /// </summary>
        /// <param name="idKiPUser">Id użytkownika kP</param>
        /// <param name="newPassword">Nowe hasło</param>
        /// <returns>true jeżeli hasło zostało zmienione</returns>
        public bool SetNewPasswordForUser(int idKiPUser, SecureString newPassword)
        {
            if (GetUserClient() == null)
                return false;
            if (userSettingSynchronization.GetCurrentUserIdPersonalFiles() == Guid.Empty
                || userSettingSynchronization.GetUserIdPersonalFilesForUser(idKiPUser) == Guid.Empty
                || !userPermissionPersonalFiles.CheckIPersonalFilesHasAdminPermission(userSettingSynchronization.GetCurrentUserIdPersonalFiles()))
                return false;

            var passwordChange = new UserPasswordChange();
            // Identifies the target by UserExternalId, not by UserId as
            // ChangePasswordForCurrentUser does.
            passwordChange.UserExternalId = idKiPUser;
            // The old password comes from the local store for that user. The remote change relies
            // on the stored value matching.
            passwordChange.OldPassword = userSettingSynchronization.GetPasswordPersonalFilesForUser(idKiPUser);
            passwordChange.NewPassword = passwordChange.NewPassword2 = newPassword.ConvertToUnsecureString();

            // The local save passes false here, while the reset methods pass true. The remote
            // change must succeed before the local save runs.
            return (this.GetUserClient().ChangePassword(passwordChange).Success && userSettingSynchronization.SetNewPasswordForUser(idKiPUser, newPassword, false));
        }

        /// <summary>
        /// Aktywuj użytkownika w e-teczce
        /// </summary>
        /// <param name="idKiPUser">Id użytkownika kP</param>
        /// <returns></returns>
        public bool SetActivity(int idKiPUser, bool setActive)
        {
            // Needs only a local mapping. The connection and permission handling happen inside
            // userPermissionPersonalFiles.
            if (userSettingSynchronization.GetUserIdPersonalFilesForUser(idKiPUser) == Guid.Empty)
                return false;
            if (userPermissionPersonalFiles.SetActivity(userSettingSynchronization.GetUserIdPersonalFilesForUser(idKiPUser), setActive))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Aktywuj użytkownika w e-teczce
        /// </summary>
        /// <param name="idKiPUserList">Lista idKiPUser</param>
        /// <returns></returns>
        public bool SetActivityForListUsers(List<int> idKiPUserList, bool setActive)
        {
            // Converts the whole list of local ids to remote Guids in one call and passes the
            // result on. No mapping check is made here.
            return userPermissionPersonalFiles.SetActivityForListUsers(userSettingSynchronization.GetUsersGuidPersonalFilesForUser(idKiPUserList), setActive); 
        }
        /// <summary>
        /// Dodaj uprawnienie do ePF dla użytkownika KIP
        /// </summary>
        /// <param name="idKiPUser">Id użytkownika kP</param>
        /// <param name="setPermission"></param>
        /// <returns>true jeżeli dodano</returns>
        public bool AddPermissionForUser(int idKiPUser, string setPermission)
        {
            // A local user with no remote Guid cannot receive a permission, so false is returned
            // without a call.
            if (userSettingSynchronization.GetUserIdPersonalFilesForUser(idKiPUser) == Guid.Empty)
                return false;
            if (userPermissionPersonalFiles.AddUpdatePermissionForUser(userSettingSynchronization.GetUserIdPersonalFilesForUser(idKiPUser), setPermission))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Dodaj uprawnienie do ePF listy użytkowników
        /// </summary>
        /// <param name="idPersonalFilesGuidPermissionList">Lista <Guid użytkownika ePF, uprawnienia ePF></param>
        /// <returns>true jeżeli dodano</returns>
        public bool AddPermissionForListUsers(List<Tuple<Guid, string>> idPersonalFilesGuidPermissionList)
        {
            // The list already holds remote Guids, so it goes to the permission service unchanged.
            return userPermissionPersonalFiles.AddPermissionForListUser(idPersonalFilesGuidPermissionList);
        }
        /// <summary>
        /// Usuń uprawnienia bazodanowe do e-Teczki dla danego usera z KIP
        /// </summary>
        /// <param name="idKiPUser">Id użytkownika kP</param>
        /// <returns>true jeżeli usunięto</returns>
        public bool RemovePermissionForUser(int idKiPUser)
        {
            // With no remote Guid mapped, there is nothing to remove, and false is returned.
            if (userSettingSynchronization.GetUserIdPersonalFilesForUser(idKiPUser) == Guid.Empty)
                return false;
            if (userPermissionPersonalFiles.RemovePermissionForUser(userSettingSynchronization.GetUserIdPersonalFilesForUser(idKiPUser)))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Usuń uprawnienia bazodanowe do e-Teczki dla danego usera z KIP
        /// </summary>
        /// <param name="idPersonalFilesGuidList">Lista <Guid użytkownika ePF></param>
        /// <returns>true jeżeli usunięto</returns>
        public bool RemovePermissionForListUsers(List<Guid> idPersonalFilesGuidList)
        {
            return userPermissionPersonalFiles.RemovePermissionForListUser(idPersonalFilesGuidList);
        }

        /// <summary>
        /// Aktywuj lub deaktywuj listę użytkowników z KiP
        /// </summary>
        /// <param name="listActivityForListUsers">Lista krotek <GuidPersonalFiles użytkownika z KiP, czy aktywować></param>
        /// <returns></returns>
        public bool SetListActivityForListUsers(List<Tuple<Guid, bool>> listActivityForListUsers)
        {
            // Each tuple pairs a remote Guid with the wanted active state. The list is passed on
            // unchanged.
            return userPermissionPersonalFiles.SetListActivityForListUsers(listActivityForListUsers);
        }

        /// <summary>
        /// Repairs the local mapping for one login against the remote account. Errors are ignored:
        /// if a lookup or the save fails, nothing changes.
        /// </summary>
        public void CheckValidUserGuid(string loginPersonalFiles)
        {
            if (GetUserClient(true) == null || loginPersonalFiles == null || loginPersonalFiles==string.Empty)
                return;
            var responseMessageWithUserByLogin = GetUserClient(true).GetUserByLogin(loginPersonalFiles);
            // Both sides are looked up. The remote account is found by the login as given, and the
            // local mapping by the lower-cased login.
            var userData = userSettingSynchronization.GetMapingDataForLoginPersonalFiles(loginPersonalFiles.ToLower());

            if (responseMessageWithUserByLogin.Success && responseMessageWithUserByLogin.Data != null && userData != null)
            {
                // Repair runs when the local mapping has no remote Guid or a different one. For
                // example, if the mapping for "jan" has Guid.Empty and IdKiP 12, and the remote
                // account has Id X, then the remote account gets ExternalId 12 and the local
                // mapping gets X.
                if ((userData.IdPersonalFiles == Guid.Empty || responseMessageWithUserByLogin.Data.Id != userData.IdPersonalFiles))
                {
                    responseMessageWithUserByLogin.Data.ExternalId = userData.IdKiP;
                    var responseMessageWithUser =
                            GetUserClient(true).AddUpdateUser(responseMessageWithUserByLogin.Data);
                    if (responseMessageWithUser.Success)
                    {
                        // The remote Id is stored locally only after the remote save succeeds.
                        userSettingSynchronization.SetGuidForLoginPersonalFiles(responseMessageWithUserByLogin.Data.Id, loginPersonalFiles.ToLower());
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Managed clean-up runs only when called with disposing true, and it only removes the
        /// event handler.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (eventAggregator != null && connectionManagerChangedEventToken != null)
                        eventAggregator.GetEvent<ConnectionManagerChangedEvent>().Unsubscribe(connectionManagerChanged);
                }
                // Set even when disposing is false, so later calls do nothing.
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
