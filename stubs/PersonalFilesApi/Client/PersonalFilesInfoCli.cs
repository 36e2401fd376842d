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
    /// Server information.
    /// </summary>
    public class PersonalFilesInfoCli : CliBase
    {
        public PersonalFilesInfoCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        public ResponseMessageWithData<int> GetAPIVersion()
        {
            return Ok(Server.ApiVersion);
        }
    }
}
