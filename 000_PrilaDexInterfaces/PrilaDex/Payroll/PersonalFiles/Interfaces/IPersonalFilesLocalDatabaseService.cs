using System;
using PrilaDex.Administration.Interfaces.Models;
using PrilaDex.Common.Styles.Generic.Services;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// The local personal-files database (on the company's database server): creating, adding
    /// and checking it, and repairing the connection to it.
    /// </summary>
    public interface IPersonalFilesLocalDatabaseService
    {
        /// <summary>
        /// The server and database names of the current connection, or null.
        /// </summary>
        Tuple<string, string> GetDataFromConnectionString();

        bool CreateDatabase(IAddCompanyData data, ISageMessageBoxService sageMessageBoxService);

        bool AddDatabase(IAddCompanyData data, ISageMessageBoxService sageMessageBoxService);

        bool ValidateDatabase(string server, string database, string user, string password, bool windowsLogin, ref string error);

        bool RepairConnection(IAddCompanyData data);
    }
}
