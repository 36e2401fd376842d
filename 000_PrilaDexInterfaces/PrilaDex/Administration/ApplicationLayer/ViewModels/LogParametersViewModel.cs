using PrilaDex.Administration.BusinessLayer.Models;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The database logins part of a wizard page: the names of the administrator's and the
    /// user's logins, or (AdmAndUsrChecked) the logins the database already has.
    /// </summary>
    public class LogParametersViewModel
    {
        private readonly LogParametersModel model;

        public LogParametersViewModel(LogParametersModel model)
        {
            this.model = model;
        }

        public virtual bool AdmAndUsrChecked { get; set; }

        public virtual string Error { get; set; }

        /// <summary>
        /// True (errors) when a login name is missing.
        /// </summary>
        public bool ValidateOperation(string server)
        {
            Error = string.IsNullOrWhiteSpace(model.DBAdminName) || string.IsNullOrWhiteSpace(model.DBUserName) ? "Podaj nazwy loginów bazy danych." : string.Empty;
            return Error.Length > 0;
        }

        /// <summary>
        /// As above; with checkServer, also true when the server refuses the given login.
        /// </summary>
        public bool ValidateOperation(string server, string user, string password, bool windowsLogin, bool checkServer)
        {
            if (ValidateOperation(server))
            {
                return true;
            }
            if (checkServer && !DBAdministrator.TestConnection(server, user, password, windowsLogin))
            {
                Error = Properties.Resources.ServerConnectionError;
                return true;
            }
            return false;
        }
    }
}
