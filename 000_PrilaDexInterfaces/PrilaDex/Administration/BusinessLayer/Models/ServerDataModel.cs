using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>
    /// Database server data of one database, with the summary shown for it.
    /// </summary>
    public abstract class ServerDataModel : ICompanyData
    {
        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string ErrorMessage { get; set; }

        public ServerDataType ServerDataType { get; set; }

        public string UserName { get; set; }

        public string UserPassword { get; set; }

        /// <summary>
        /// Whether the server is reached with the Windows login instead of UserName.
        /// </summary>
        public bool LoggingChecked { get; set; }

        public abstract ISummaryNode Summary { get; }
    }
}
