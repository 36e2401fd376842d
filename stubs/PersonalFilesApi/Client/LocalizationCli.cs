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
    /// Places where paper documents are kept.
    /// </summary>
    public class LocalizationCli : CliBase
    {
        public LocalizationCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        public ResponseMessageWithData<List<Localization>> GetAllLocalizations()
        {
            return Ok(Server.Localizations.ToList());
        }
    }
}
