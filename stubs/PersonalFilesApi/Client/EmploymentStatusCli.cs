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
    /// Employment states.
    /// </summary>
    public class EmploymentStatusCli : CliBase
    {
        public EmploymentStatusCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        /// <summary>
        /// The states whose names equal a name in the list (case ignored).
        /// </summary>
        public ResponseMessageWithData<List<EmploymentStatus>> FindEmploymentStatuses(List<EmploymentStatus> statuses)
        {
            return Ok(Server.EmploymentStatuses.Where(s => statuses.Any(x => string.Equals(x.Name, s.Name, StringComparison.OrdinalIgnoreCase))).ToList());
        }
    }
}
