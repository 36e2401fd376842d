// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System.Collections.Generic;
using System.Linq;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;
using PersonalFilesApi.Client;

namespace PersonalFilesApi.Client.ClientImplementation
{
    /// <summary>
    /// Employees' metadata exports, kept as the test or run puts them in (named after the
    /// employee's external id).
    /// </summary>
    public class ExportDataCli : CliBase
    {
        public ExportDataCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        public ResponseMessageWithData<ExportData> GetMetadataForEmployeeByExternalId(string externalId)
        {
            var data = Server.Metadata.FirstOrDefault(m => m.Name != null && m.Name.StartsWith(externalId + "_"));
            return data == null ? Error<ExportData>("Brak metadanych") : Ok(data);
        }

        public ResponseMessageWithData<List<ExportData>> GetMetadataForAllEmployees()
        {
            return Ok(Server.Metadata.ToList());
        }
    }
}
