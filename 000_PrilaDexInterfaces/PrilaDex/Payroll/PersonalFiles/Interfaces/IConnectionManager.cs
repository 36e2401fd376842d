/*
 * Hands out the service clients and connection queries. Every client getter and both connection
 * queries take asAdmin, false by default, so a caller gets the user's side unless it asks for the
 * administrator's.
 */
using System;
using PersonalFilesApi.Client;
using PersonalFilesApi.Client.ClientImplementation;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// Connections to the personal-files server: the user's and the administrator's session, and the service clients.
    /// </summary>
    public interface IConnectionManager
    {
        /// <summary>
        /// With the maximum below, it bounds the API versions used for synchronization;
        /// GetAPIVersion gives the server's version to compare against them.
        /// </summary>
        int MinApiVersionForSynchronization { get; }

        int MaxApiVersionForSynchronization { get; }

        bool IsConnectionActive(bool asAdmin = false);

        string GetConnectionLogin(bool asAdmin = false);

        /// <summary>
        /// Takes only an address and no login, unlike TestConnection.
        /// </summary>
        bool CheckConnection(string url);

        /// <summary>
        /// Tries the given address, login, password and firm id; the out message is filled for the
        /// caller along with the bool result.
        /// </summary>
        bool TestConnection(out string message, string url, string login, string password, long firmId);

        int GetAPIVersion();

        /// <summary>
        /// Each getter returns one client type of the personal-files API for the chosen session.
        /// </summary>
        AddressCli GetAddressClient(bool asAdmin = false);

        DocumentCli GetDocumentClient(bool asAdmin = false);

        DocumentGroupsCli GetGroupsClient(bool asAdmin = false);

        ExportDataCli GetExportDataCliClient(bool asAdmin = false);

        DocumentFileCli GetDocumentFileClient(bool asAdmin = false);

        DocumentStatusCli GetDocumentStatusClient(bool asAdmin = false);

        DocumentTypeCli GetDocumentTypeClient(bool asAdmin = false);

        EmployeeCli GetEmployeeClient(bool asAdmin = false);

        EmploymentStatusCli GetEmploymentStatusClient(bool asAdmin = false);

        FirmCli GetFirmClient(bool asAdmin = false);

        LocalizationCli GetLocalizationClient(bool asAdmin = false);

        SectionCli GetSectionClient(bool asAdmin = false);

        UserCli GetUserClient(bool asAdmin = false);

        UserDbPermissionCli GetUserDbPermissionClient(bool asAdmin = false);

        UserPerEmployeePermissionCli GetUserPerEmployeePermissionClient(bool asAdmin = false);

        ReportCli GetReportClient(bool asAdmin = false);

        ImportCli GetImportClient(bool asAdmin = false);
    }
}
