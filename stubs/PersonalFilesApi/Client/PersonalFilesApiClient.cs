// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using PersonalFilesApi.Client.ClientImplementation;
using PersonalFilesApi.Client.Helpers;
using PersonalFilesApi.Client.Interfaces;

namespace PersonalFilesApi.Client
{
    /// <summary>
    /// A session with the server at an address; logging in happens in the constructor.
    /// </summary>
    public class PersonalFilesApiClient
    {
        public PersonalFilesServer Server { get; private set; }

        public IToken Token { get; private set; }

        public long FirmId { get; private set; }

        public PersonalFilesInfoCli ApiInfoCli { get; set; }
        public AddressCli AddressCli { get; set; }
        public DocumentCli DocumentCli { get; set; }
        public DocumentGroupsCli DocumentGroupCli { get; set; }
        public ExportDataCli ExportDataServiceCli { get; set; }
        public DocumentFileCli DocumentFileCli { get; set; }
        public DocumentStatusCli DocumentStatusCli { get; set; }
        public DocumentTypeCli DocumentTypeCli { get; set; }
        public EmployeeCli EmployeeCli { get; set; }
        public EmploymentStatusCli EmploymentStatusCli { get; set; }
        public FirmCli FirmCli { get; set; }
        public LocalizationCli LocalizationCli { get; set; }
        public SectionCli SectionCli { get; set; }
        public UserCli UserCli { get; set; }
        public UserDbPermissionCli UserDbPermissionCli { get; set; }
        public UserPerEmployeePermissionCli UserPerEmployeePermissionCli { get; set; }
        public ReportCli ReportCli { get; set; }
        public ImportCli ImportCli { get; set; }

        /// <summary>
        /// Connects to the server at url; with authorize set, logs in to the firm and throws the
        /// server's reply (as JSON text) when the login, password or firm is wrong.
        /// </summary>
        public PersonalFilesApiClient(string url, string login, string password, long firmId, bool authorize)
        {
            Server = PersonalFilesServer.Find(url);
            if (Server == null)
            {
                throw new Exception(string.Format("Brak połączenia z serwerem {0}", url));
            }
            FirmId = firmId;
            var token = new Token(Server);
            Token = token;
            if (authorize)
            {
                var reply = token.RefreshToken(null, login, password);
                if (!reply.Success || Server.Firm == null || Server.Firm.Id != firmId)
                {
                    throw new Exception("{\"Data\":null,\"Success\":false,\"ErrorMsg\":\"Unauthorized\",\"MessageTime\":\"" + DateTime.Now.ToString("o")
                        + "\",\"MessageId\":\"" + Guid.NewGuid() + "\",\"ErrorCode\":9000,\"ErrorCodeMsg\":\"Login lub hasło jest nieprawidłowe!\"}");
                }
            }
        }
    }
}
