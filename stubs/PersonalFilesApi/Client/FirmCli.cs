// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;
using System.Linq;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;

namespace PersonalFilesApi.Client
{
    /// <summary>
    /// The company of the server.
    /// </summary>
    public class FirmCli : CliBase
    {
        public FirmCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        public ResponseMessageWithData<Firm> GetFirmData()
        {
            return Server.Firm == null ? Error<Firm>("Brak firmy") : Ok(Server.Firm);
        }

        /// <summary>
        /// Registers a new company (the server then mails its access data).
        /// </summary>
        public ResponseMessageWithData<Firm> AddFirm(Firm firm)
        {
            if (string.IsNullOrEmpty(firm.Email) || string.IsNullOrEmpty(firm.NIP))
            {
                return Error<Firm>("Brak adresu e-mail lub NIP");
            }
            firm.Id = Server.NextId();
            Server.RegisteredFirms.Add(firm);
            return Ok(firm);
        }
    }
}
