namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>
    /// The database logins a new or added database is used through.
    /// </summary>
    public class LogParametersModel
    {
        public string DBAdminName { get; set; } = "SSDBAdmin";

        public string DBUserName { get; set; } = "SSDBUser";
    }
}
