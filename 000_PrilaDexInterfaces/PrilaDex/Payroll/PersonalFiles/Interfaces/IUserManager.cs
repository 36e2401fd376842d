/*
 * Manages the personal-files accounts of payroll users, each given by its payroll id (idKiPUser)
 * or as a server User. Passwords are passed as SecureString.
 */
using System;
using System.Collections.Generic;
using System.Security;
using PersonalFilesApi.BusinessModel;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// Personal-files accounts of the payroll users.
    /// </summary>
    public interface IUserManager
    {
        bool ChangePasswordForCurrentUser(SecureString newPassword);

        User GetPersonalFilesUser(int externalId);

        List<User> GetAllPersonalFilesUsers();

        bool ResetPassowrdForUser(int idKiPUser);

        bool ResetPassowrdForUser(User pfUser);

        SecureString GenerateRandomPassword();

        /// <summary>
        /// newPassword is optional; the added or updated User is returned.
        /// </summary>
        User AddUpdateUser(int idKiPUser, string login, SecureString newPassword = null);

        bool RemoveUser(int idKiPUser);

        bool SetNewPasswordForUser(int idKiPUser, SecureString newPassword);

        bool SetActivity(int idKiPUser, bool setActive);

        bool SetActivityForListUsers(List<int> idKiPUserList, bool setActive);

        /// <summary>
        /// The single forms take the payroll user id, while the list forms take personal-files
        /// Guids paired with the permission string.
        /// </summary>
        bool AddPermissionForUser(int idKiPUser, string setPermission);

        bool AddPermissionForListUsers(List<Tuple<Guid, string>> idPersonalFilesGuidPermissionList);

        bool RemovePermissionForUser(int idKiPUser);

        bool RemovePermissionForListUsers(List<Guid> idPersonalFilesGuidList);

        /// <summary>
        /// Pairs each Guid with its own flag, whereas SetActivityForListUsers applies one flag to
        /// all.
        /// </summary>
        bool SetListActivityForListUsers(List<Tuple<Guid, bool>> listActivityForListUsers);

        void CheckValidUserGuid(string loginPersonalFiles);
    }
}
