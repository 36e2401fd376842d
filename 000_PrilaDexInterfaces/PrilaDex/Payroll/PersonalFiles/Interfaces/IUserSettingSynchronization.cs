/*
 * Keeps, on this side, the mapping of payroll users (by KiP id) to personal-files accounts (Guid,
 * login, password). It answers lookups for the current user or a given one.
 */
using System;
using System.Collections.Generic;
using System.Security;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// The mapping of payroll users to personal-files accounts, kept on this side.
    /// </summary>
    public interface IUserSettingSynchronization
    {
        void SendEventToRefreshAnotherTerminals();

        void MigrateSettingsUsers();

        void CleanListPersonalFilesList();

        /// <summary>
        /// Passwords are returned as plain strings, while the setters take SecureString.
        /// </summary>
        string GetCurrentUserPasswordPersonalFiles();

        string GetPasswordPersonalFilesForUser(int idKiPUser);

        List<IUserMappingData> GetListMappingUsers();

        Guid GetCurrentUserIdPersonalFiles();

        Guid GetUserIdPersonalFilesForUser(int idKiPUser);

        /// <summary>
        /// Maps a list of payroll ids to a list of personal-files Guids.
        /// </summary>
        List<Guid> GetUsersGuidPersonalFilesForUser(List<int> idKiPUsers);

        bool IsFirstPassword();

        bool ChangePasswordForCurrentUser(SecureString newPassword);

        bool AddChangeNewUser(int idUserKip, Guid idUserPersonalFiles, SecureString newPassword, string login);

        /// <summary>
        /// loginPersonalFiles is optional and defaults to null.
        /// </summary>
        void RemoveUser(int idUserKip, string loginPersonalFiles = null);

        void SetGuidForLoginPersonalFiles(Guid idUserPersonalFiles, string login);

        /// <summary>
        /// isResetPassword defaults to false, with the same flag as
        /// IPersonalFilesRepository.ChangePasswordForUser.
        /// </summary>
        bool SetNewPasswordForUser(int idUserKip, SecureString newPassword, bool isResetPassword = false);

        IUserMappingData GetCurrentUserMapingData();

        IUserMappingData GetMapingDataForUser(int idKipUser);

        IUserMappingData GetMapingDataForLoginPersonalFiles(string login);
    }
}
