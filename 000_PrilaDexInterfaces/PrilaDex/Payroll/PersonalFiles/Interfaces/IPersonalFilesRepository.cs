using System;
using System.Collections.Generic;
using System.Security;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// The personal-files settings kept in the company database: the administrator's connection,
    /// the local database accounts and the mapping of payroll users to personal-files accounts.
    /// </summary>
    public interface IPersonalFilesRepository
    {
        void ReloadContext();

        IServiceConnectionData ReadAdminConnection();

        void SaveAdminConnection(IServiceConnectionData data);

        ILocalDbConnectionUsers ReadLocalDbUser();

        void SaveLocalDbUser(ILocalDbConnectionUsers users);

        List<IUserMappingData> ReadUserList();

        IUserMappingData ReadUserForUserID(int idKiP);

        List<IUserMappingData> ReadUserForListUserID(List<int> idKiPs);

        IUserMappingData ReadUserByLogin(string login);

        void SaveUserData(IUserMappingData data);

        void RemoveUser(int idKiP, string login);

        void RemoveAllUsers();

        void SetGuidForLoginPersonalFiles(Guid idPersonalFiles, string login);

        /// <summary>
        /// Stores the user's new password; a reset password counts as a first one (to be changed).
        /// </summary>
        bool ChangePasswordForUser(int idKiP, SecureString newPassword, bool isResetPassword);
    }
}
