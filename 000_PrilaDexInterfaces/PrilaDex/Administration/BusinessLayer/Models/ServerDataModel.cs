using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>
    /// Database server data of one database, with the summary shown for it.
    /// </summary>
    public abstract class ServerDataModel
    {
        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string ErrorMessage { get; set; }

        public abstract ISummaryNode Summary { get; }
    }
}
