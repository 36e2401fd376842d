/*
 * Reads and writes the connection settings: the administrator's and the user's connection data,
 * and the local database accounts.
 */
namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// The connection settings of the personal files.
    /// </summary>
    public interface IPersonalFilesSettings
    {
        IServiceConnectionData GetAdminConnectionData();

        IServiceConnectionData GetUserConnectionData();

        /// <summary>
        /// localDBConnectionString defaults to null.
        /// </summary>
        void SetAdminConnectionData(bool isLocalService, string connectionURL, string adminLoginName, string adminPassword, long firmId, string localDBConnectionString = null);

        /// <summary>
        /// The accounts come as four plain strings; sendNotification defaults to false.
        /// </summary>
        void SetLocaDbUsers(string ssDbAdminName, string ssDbAdminPassword, string ssDbUserName, string ssDbUserPassword, bool sendNotification = false);

        ILocalDbConnectionUsers GetLocalDbUsers();

        /// <summary>
        /// setFirstPassword defaults to false.
        /// </summary>
        void SetNewPasswordForAdmin(string adminPassword, bool setFirstPassword = false);

        void RealoadConnectionData();

        bool MigrateConnectionSettings();
    }
}
