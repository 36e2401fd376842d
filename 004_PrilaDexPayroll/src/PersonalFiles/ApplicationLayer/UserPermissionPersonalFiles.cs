/*
 * Checks and edits PersonalFiles access for users through two remote clients obtained from
 * IConnectionManager. The permission client stores one permission string per user GUID, and the
 * user client stores user records with an IsActive flag. The Check methods only read, and each
 * compares the stored string with one exact value. Every method that writes first gates on the
 * caller: it asks IUserSettingSynchronization for the logged-in user's PersonalFiles GUID and
 * requires CheckIPersonalFilesHasAdminPermission to pass for it. Single-user methods report a
 * failed remote call as false, while the list methods return false for empty input or a failed
 * gate but throw when the batch write fails.
 */
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class UserPermissionPersonalFiles : IUserPermissionPersonalFiles
    {
        private IUnityContainer container;
        /// <summary>
        /// Source of both clients. Each Get...Client call below asks it again with the argument
        /// true, so one method may fetch the clients several times.
        /// </summary>
        private IConnectionManager connectionManager;
        /// <summary>
        /// Supplies the logged-in user's PersonalFiles GUID for the admin gate in the methods that
        /// write.
        /// </summary>
        private IUserSettingSynchronization userSettingSynchronization;
        public UserPermissionPersonalFiles(IUnityContainer container, IConnectionManager connectionManager, IUserSettingSynchronization IUserSettingSynchronization)
        {
            this.container = container;
            this.connectionManager = connectionManager;
            this.userSettingSynchronization = IUserSettingSynchronization;
        }

        PersonalFilesApi.Client.UserDbPermissionCli GetUserDbPermissionClient()
        {
            return connectionManager.GetUserDbPermissionClient(true);
        }
        PersonalFilesApi.Client.UserCli GetUserClient()
        {
            return connectionManager.GetUserClient(true);
        }
        /// <summary>
        /// Метод проверяет, имеет ли сотрудник системных администратор с заданным GUID сотрудника PersonalFiles
        /// </summary>
        /// <param name="userPersonalFilesGuid">GUID сотрудника PersonalFiles</param>
        /// <returns>True/False</returns>
        public bool CheckIPersonalFilesHasAdminPermission(Guid userPersonalFilesGuid)
        {
            // Both clients must be available even though only the permission client is queried
            // here. An empty GUID gives false at once, which also covers a logged-in user without
            // a PersonalFiles mapping, because that user's id comes back as Guid.Empty.
            if (GetUserClient() == null || GetUserDbPermissionClient() == null || userPersonalFilesGuid == Guid.Empty)
            {
                return false;
            }

            var userPermRequest = GetUserDbPermissionClient().GetUserPermissionById(userPersonalFilesGuid.ToString());
            if (userPermRequest.Success && userPermRequest.Data != null)
            {
                // string.Equals is ordinal and case-sensitive, so only the exact value "Admin"
                // passes. The checks are not ranked, so an Admin user gets false from the
                // ReadOnly, ReadWrite and EmployeeEdit checks.
                if (userPermRequest.Data.Permission.Equals("Admin"))
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
            return false;
        }


        /// <summary>
        /// Метод проверяет, имеет ли сотрудник доступ к папкам сотрудника PersonalFiles с заданным GUID
        /// </summary>
        /// <param name="userPersonalFilesGuid">GUID сотрудника PersonalFiles</param>
        /// <returns>True/False</returns>
        public bool CheckIPersonalFilesHasPermissionReadFiles(Guid userPersonalFilesGuid)
        {
            if (GetUserClient() == null || GetUserDbPermissionClient() == null || userPersonalFilesGuid == Guid.Empty)
            {
                return false;
            }

            var userPermRequest = GetUserDbPermissionClient().GetUserPermissionById(userPersonalFilesGuid.ToString());
            if (userPermRequest.Success && userPermRequest.Data != null)
            {
                // Only an exact "ReadOnly" matches. For example, a stored "ReadWrite" returns
                // false here and true from CheckIPersonalFilesHasPermissionReadWriteFiles.
                if (userPermRequest.Data.Permission.Equals("ReadOnly"))
                {
                    return true;
                }

            }
            else
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Метод проверяет, имеет ли сотрудник доступ на чтение и запись в папку сотрудника PersonalFiles с заданным GUID
        /// </summary>
        /// <param name="userPersonalFilesGuid">GUID сотрудника PersonalFiles</param>
        /// <returns>True/False</returns>
        public bool CheckIPersonalFilesHasPermissionReadWriteFiles(Guid userPersonalFilesGuid)
        {
            if (GetUserClient() == null || GetUserDbPermissionClient() == null || userPersonalFilesGuid == Guid.Empty)
            {
                return false;
            }

            var userPermRequest = GetUserDbPermissionClient().GetUserPermissionById(userPersonalFilesGuid.ToString());
            if (userPermRequest.Success && userPermRequest.Data != null)
            {
                if (userPermRequest.Data.Permission.Equals("ReadWrite"))
                {
                    return true;
                }

            }
            else
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Метод проверяет, имеет ли сотрудник доступ только к данным сотрудника PersonalFiles с заданным GUID
        /// </summary>
        /// <param name="userPersonalFilesGuid">GUID сотрудника PersonalFiles</param>
        /// <returns>True/False</returns>
        public bool CheckIPersonalFilesHasPermissionEmployeeEdit(Guid userPersonalFilesGuid)
        {
            if (GetUserClient() == null || GetUserDbPermissionClient() == null || userPersonalFilesGuid == Guid.Empty)
            {
                return false;
            }

            var userPermRequest = GetUserDbPermissionClient().GetUserPermissionById(userPersonalFilesGuid.ToString());
            if (userPermRequest.Success && userPermRequest.Data != null)
            {
                if (userPermRequest.Data.Permission.Equals("EmployeeEdit"))
                {
                    return true;
                }

            }
            else
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Метод возвращает права каждого сотрудника(папки) PersonalFiles к своей папки
        /// </summary>
        /// <returns>Список прав</returns>
        public List<UserPermission> GetIPersonalFilesPermissionForAllUsers()
        {
            // Returns null rather than an empty list when a client is missing or the call fails;
            // the list methods below treat null and empty the same way.
            if (GetUserClient() == null || GetUserDbPermissionClient() == null)
            {
                return null;
            }
            
            var userPermRequest = GetUserDbPermissionClient().GetAllUserPermissions();
            if (userPermRequest.Success)
            {
                // Data is passed through as returned, so callers get the client's objects and can
                // edit them before writing them back.
                return userPermRequest.Data;
            }
            return null;
        }

        /// <summary>
        /// Метод устанавливает активность сотруднику с данным GUID папки PersonalFiles
        /// </summary>
        /// <param name="userPersonalFilesGuid">GUID сотрудника PersonalFiles чьки данные(папка) хотим менять активность</param>
        /// <param name="setActive">Активность которую хотим установить</param>
        /// <returns>True/False</returns>
        public bool SetActivity(Guid userPersonalFilesGuid, bool setActive)
        {
            if (GetUserClient() == null || GetUserDbPermissionClient() == null || userPersonalFilesGuid == Guid.Empty)
            {
                return false;
            }

            // The gate checks the caller, not the target: the logged-in user's mapped GUID must
            // hold "Admin".
            if (!CheckIPersonalFilesHasAdminPermission(userSettingSynchronization.GetCurrentUserIdPersonalFiles()))
            {
                return false;
            }

            var userClientRequest = GetUserClient().GetUserById(userPersonalFilesGuid.ToString());
            if (userClientRequest.Success)
            {
                // The whole fetched record goes to AddUpdateUser with only IsActive changed.
                userClientRequest.Data.IsActive = setActive;
            }
            else
            {
                return false;
            }

            // True here means the update itself succeeded.
            return GetUserClient().AddUpdateUser(userClientRequest.Data).Success;
        }

        /// <summary>
        /// Метод устанавливает активность сотрудникам с данным списком GUID папки PersonalFiles
        /// </summary>
        /// <param name="usersPersonalFilesGuid">Список GUID сотрудника PersonalFiles чьки данные(папка) хотим менять активность</param>
        /// <param name="setActive">Активность которую хотим установить</param>
        /// <returns>True/False</returns>
        public bool SetActivityForListUsers(List<Guid> usersPersonalFilesGuid, bool setActive)
        {
            if (GetUserClient() == null || GetUserDbPermissionClient() == null || usersPersonalFilesGuid == null || usersPersonalFilesGuid.Count == 0)
            {
                return false;
            }

            if (!CheckIPersonalFilesHasAdminPermission(userSettingSynchronization.GetCurrentUserIdPersonalFiles()))
            {
                return false;
            }

            // Loads every user and filters in memory by membership in the given GUID list; GUIDs
            // with no matching user are ignored.
            var allUsersRequest = GetUserClient().GetAllUsers();
            // The Where is deferred, so Count, the loop and ToList each run the filter again over
            // the same Data list. They see the same user objects, so the IsActive changes made in
            // the loop reach ToList.
            var searchUsers = allUsersRequest.Data.Where(x => usersPersonalFilesGuid.Contains(x.Id));
            if (searchUsers != null && searchUsers.Count() > 0)
            {
                foreach (var userPersonalFiles in searchUsers)
                {
                    userPersonalFiles.IsActive = setActive;
                }

                var resultAddUpdateUsers = GetUserClient().AddUpdateUsers(searchUsers.ToList());
                if (resultAddUpdateUsers.Success)
                {
                    return true;
                }
                else
                {
                    // A failed batch write raises an exception carrying the client's message
                    // instead of returning false.
                    throw new Exception(resultAddUpdateUsers.ErrorMsg);
                }
            }
            // No matching users means nothing to write, and that counts as success.
            return true;
        }

        /// <summary>
        /// Метод добавляет или изменяет права сотруднику PersonalFiles
        /// </summary>
        /// <param name="userPersonalFilesGuid">GUID сотрудника PersonalFiles в чьи данные добавляют/изменяют права</param>
        /// <param name="setPermission">Права которые хотим установить</param>
        /// <returns>True/False</returns>
        public bool AddUpdatePermissionForUser(Guid userPersonalFilesGuid, string setPermission)
        {
            if (GetUserClient() == null || GetUserDbPermissionClient() == null || userPersonalFilesGuid == Guid.Empty)
            {
                return false;
            }

            if (!CheckIPersonalFilesHasAdminPermission(userSettingSynchronization.GetCurrentUserIdPersonalFiles()))
            {
                return false;
            }

            // The lookup runs before the empty-permission test, so its result goes unused when
            // that test leads to removal.
            var userPermRequest = GetUserDbPermissionClient().GetUserPermissionById(userPersonalFilesGuid.ToString());
            if (string.IsNullOrEmpty(setPermission))
            {
                // A null or empty permission means removal; RemovePermissionForUser repeats the
                // client and admin checks.
                return RemovePermissionForUser(userPersonalFilesGuid);
            }
            else if (userPermRequest.Success && userPermRequest.Data != null)
            {
                // An existing record is updated in place and sent back with only Permission
                // changed.
                userPermRequest.Data.Permission = setPermission;

                var resultResult = GetUserDbPermissionClient().AddUpdateUserPermission(userPermRequest.Data);
                if (resultResult.Success)
                {
                    return true;
                }
            }
            else
            {
                // Reached when the lookup failed or found no record; a new record is built with
                // just UserId and Permission.
                var addPermission = new UserPermission();
                addPermission.UserId = userPersonalFilesGuid;
                addPermission.Permission = setPermission;
                var result = GetUserDbPermissionClient().AddUpdateUserPermission(addPermission);
                if (result.Success)
                {
                    return true;
                }
                return false;
            }
            // Reached when writing back an existing record did not succeed.
            return false;
        }

        /// <summary>
        /// Метод добавляет или изменяет права списку сотрудников PersonalFiles
        /// </summary>
        /// <param name="idPersonalFilesGuidPermissionList">
        /// Данный параметр является списком id и прав сотрудников, тоесть: Item1 Guid - idPersonalFiles;    Item2 string - права доступа (ReadOnly, ReadWrite ...) * для удаления указать string.Empty 
        /// </param>
        /// <returns>True/False</returns>
        public bool AddPermissionForListUser(List<Tuple<Guid, string>> idPersonalFilesGuidPermissionList)
        {
            if (GetUserClient() == null || GetUserDbPermissionClient() == null || idPersonalFilesGuidPermissionList == null || idPersonalFilesGuidPermissionList.Count == 0)
            {
                return false;
            }

            if (!CheckIPersonalFilesHasAdminPermission(userSettingSynchronization.GetCurrentUserIdPersonalFiles()))
            {
                return false;
            }

            // The requests are split into two queues: a null or empty permission string queues the
            // GUID for deletion, and any other string queues an add-or-update.
            List<UserPermission> addRemoveUpdatePermission = new List<UserPermission>();
            List<Guid> deleteGuidPermission = new List<Guid>();

            var allUserPermRequest = GetIPersonalFilesPermissionForAllUsers();
            // Both queues are filled only when at least one permission is already stored;
            // otherwise nothing is written and the method returns true.
            if (allUserPermRequest != null && allUserPermRequest.Count > 0)
            {
                // For example, [(A, "ReadOnly"), (B, "")] with only A stored: A's stored record is
                // changed to "ReadOnly" and queued, and B is queued for deletion.
                foreach (var userPersonalFilesEdit in idPersonalFilesGuidPermissionList)
                {
                    if (string.IsNullOrEmpty(userPersonalFilesEdit.Item2))
                    {
                        deleteGuidPermission.Add(userPersonalFilesEdit.Item1);
                    }
                    else
                    {
                        // Reuses the stored object when one exists, so the update keeps its other
                        // fields. With duplicate GUIDs in the input, the same object is queued
                        // twice and carries the last permission given.
                        var matchedPermission = allUserPermRequest.FirstOrDefault(x => x.UserId == userPersonalFilesEdit.Item1);
                        if (matchedPermission != null)
                        {
                            matchedPermission.Permission = userPersonalFilesEdit.Item2;
                            addRemoveUpdatePermission.Add(matchedPermission);
                        }
                        else
                        {
                            var newUserPermission = new UserPermission();
                            newUserPermission.UserId = userPersonalFilesEdit.Item1;
                            newUserPermission.Permission = userPersonalFilesEdit.Item2;
                            addRemoveUpdatePermission.Add(newUserPermission);
                        }
                    }
                }
            }

            if (addRemoveUpdatePermission.Count() > 0)
            {
                // Adds and updates go out in one batch before any deletion; a failure throws, so
                // the deletions never run.
                var result = GetUserDbPermissionClient().AddUpdateUserPermissions(addRemoveUpdatePermission);
                if (!result.Success)
                {
                    throw new Exception(result.ErrorMsg);
                }
            }

            if (deleteGuidPermission.Count() > 0)
            {
                // Deletion goes through RemovePermissionForListUser, which checks admin again and
                // reloads all permissions before deleting.
                return RemovePermissionForListUser(deleteGuidPermission);
            }
            return true;
        }

        /// <summary>
        /// Метод удаляет права сотруднику PersonalFiles
        /// </summary>
        /// <param name="userPersonalFilesGuid">GUID сотрудника PersonalFiles с данных которые удалают права</param>
        /// <returns>True/False</returns>
        public bool RemovePermissionForUser(Guid userPersonalFilesGuid)
        {
            if (GetUserClient() == null || GetUserDbPermissionClient() == null || userPersonalFilesGuid == Guid.Empty)
            {
                return false;
            }

            if (!CheckIPersonalFilesHasAdminPermission(userSettingSynchronization.GetCurrentUserIdPersonalFiles()))
            {
                return false;
            }

            var userPermRequest = GetUserDbPermissionClient().GetUserPermissionById(userPersonalFilesGuid.ToString());
            if (userPermRequest.Success && userPermRequest.Data != null)
            {
                // Deletion is attempted only for a stored permission, and true reflects the
                // result of the delete.
                return GetUserDbPermissionClient().DeleteUserPermission(userPermRequest.Data).Success;
            }
            return false;
        }

        /// <summary>
        /// Метод удаляет права сотрудникам PersonalFiles
        /// </summary>
        /// <param name="usersPersonalFilesGuid">Список GUID сотрудников PersonalFiles с данный которые удалают права</param>
        /// <returns>True/False</returns>
        public bool RemovePermissionForListUser(List<Guid> usersPersonalFilesGuid)
        {
            if (GetUserClient() == null || GetUserDbPermissionClient() == null || usersPersonalFilesGuid == null || usersPersonalFilesGuid.Count == 0)
            {
                return false;
            }

            if (!CheckIPersonalFilesHasAdminPermission(userSettingSynchronization.GetCurrentUserIdPersonalFiles()))
            {
                return false;
            }

            List<UserPermission> addRemovePermission = new List<UserPermission>();

            // GUIDs are matched against the full stored list. Those without a stored permission
            // are skipped, and an empty or unreadable list leaves nothing to delete.
            var allUserPermRequest = GetIPersonalFilesPermissionForAllUsers();
            if (allUserPermRequest != null && allUserPermRequest.Count > 0)
            {
                foreach (var userPersonalFilesGuid in usersPersonalFilesGuid)
                {
                    var remove = allUserPermRequest.FirstOrDefault(x => x.UserId == userPersonalFilesGuid);
                    if (remove != null)
                    {
                        addRemovePermission.Add(remove);
                    }
                }
            }

            if (addRemovePermission.Count() > 0)
            {
                // All matched records are deleted in one call; a failure throws with the client's
                // message.
                var result = GetUserDbPermissionClient().DeleteUserPermissions(addRemovePermission);

                if (result.Success)
                {
                    return true;
                }
                else
                {
                    throw new Exception(result.ErrorMsg);
                }

            }

            // Returns true when nothing matched, so removing GUIDs that hold no permission
            // succeeds.
            return true;
        }

        /// <summary>
        /// Метод устанавливает активность сотрудникам PersonalFiles(тоесть их сотрудников)
        /// </summary>
        /// <param name="listActivityForListUsers">Item1 GUID - GUID PersonalFiles; Item2 bool - задаваемая активность</param>
        /// <returns>True/False</returns>
        public bool SetListActivityForListUsers(List<Tuple<Guid, bool>> listActivityForListUsers)
        {
            if (GetUserClient() == null || GetUserDbPermissionClient() == null || listActivityForListUsers == null || listActivityForListUsers.Count == 0)
            {
                return false;
            }

            if (!CheckIPersonalFilesHasAdminPermission(userSettingSynchronization.GetCurrentUserIdPersonalFiles()))
            {
                return false;
            }

            var allUsersRequest = GetUserClient().GetAllUsers();
            // Keeps users whose Id appears as Item1 of any tuple; tuples for unknown GUIDs are
            // ignored.
            var searchUsers = allUsersRequest.Data.Where(x => listActivityForListUsers.Any(y => y.Item1 == x.Id));
            if (searchUsers != null && searchUsers.Count() > 0)
            {
                foreach (var userPersonalFiles in searchUsers)
                {
                    // Takes the first tuple for each user, so later duplicates are ignored. For
                    // example, [(A, true), (A, false)] leaves A active.
                    var dataActive = listActivityForListUsers.FirstOrDefault(x => x.Item1 == userPersonalFiles.Id);
                    if (dataActive != null)
                    {
                        userPersonalFiles.IsActive = dataActive.Item2;
                    }
                }

                // All matched users are written back in one batch; a failure throws instead of
                // returning false.
                var resultAddUpdateUsers = GetUserClient().AddUpdateUsers(searchUsers.ToList());
                if (resultAddUpdateUsers.Success)
                {
                    return true;
                }
                else
                {
                    throw new Exception(resultAddUpdateUsers.ErrorMsg);
                }
            }
            return true;
        }
    }
}
