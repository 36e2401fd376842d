/*
 * Checks and sets the access level and activity of personal-files users, each keyed by the user's
 * Guid on the server rather than by a payroll id.
 */
using System;
using System.Collections.Generic;
using PersonalFilesApi.BusinessModel;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// Access levels and activity of personal-files users.
    /// </summary>
    public interface IUserPermissionPersonalFiles
    {
        /// <summary>
        /// One check per level: admin, read files, read and write files, and employee edit.
        /// </summary>
        bool CheckIPersonalFilesHasAdminPermission(Guid userPersonalFilesGuid);

        bool CheckIPersonalFilesHasPermissionReadFiles(Guid userPersonalFilesGuid);

        bool CheckIPersonalFilesHasPermissionReadWriteFiles(Guid userPersonalFilesGuid);

        bool CheckIPersonalFilesHasPermissionEmployeeEdit(Guid userPersonalFilesGuid);

        /// <summary>
        /// Returns the permissions of every user at once.
        /// </summary>
        List<UserPermission> GetIPersonalFilesPermissionForAllUsers();

        bool SetActivity(Guid userPersonalFilesGuid, bool setActive);

        bool SetActivityForListUsers(List<Guid> usersPersonalFilesGuid, bool setActive);

        /// <summary>
        /// The permission is given as a string.
        /// </summary>
        bool AddUpdatePermissionForUser(Guid userPersonalFilesGuid, string setPermission);

        bool AddPermissionForListUser(List<Tuple<Guid, string>> idPersonalFilesGuidPermissionList);

        bool RemovePermissionForUser(Guid userPersonalFilesGuid);

        bool RemovePermissionForListUser(List<Guid> usersPersonalFilesGuid);

        /// <summary>
        /// Pairs each Guid with its own flag, whereas SetActivityForListUsers applies one flag to
        /// every user in the list.
        /// </summary>
        bool SetListActivityForListUsers(List<Tuple<Guid, bool>> listActivityForListUsers);
    }
}
