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
    /// Sections of the personal files.
    /// </summary>
    public class SectionCli : CliBase
    {
        public SectionCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        public ResponseMessageWithData<List<Section>> GetAllSections()
        {
            return Ok(Server.Sections.ToList());
        }
    }
}
