// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;
using System.Linq;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;
using PersonalFilesApi.BusinessModel.Reports;

namespace PersonalFilesApi.Client
{
    /// <summary>
    /// Reports over the documents.
    /// </summary>
    public class ReportCli : CliBase
    {
        public ReportCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        /// <summary>
        /// One row per asked employee and document type whose documents exist (DocumentExists)
        /// or are missing; with an expiry date, documents expiring by then count as missing.
        /// With no types given, every type is asked about.
        /// </summary>
        public ResponseMessageWithData<List<ReportDataOut>> GetDocumentsReportByFilter(ReportDataIn filter)
        {
            var types = filter.DocumentTypes == null ? Server.DocumentTypes : Server.DocumentTypes.Where(t => filter.DocumentTypes.Any(x => x.Id == t.Id)).ToList();
            var rows = new List<ReportDataOut>();
            foreach (var asked in filter.Employees ?? new List<Employee>())
            {
                var employee = Server.Employees.FirstOrDefault(e => e.ExternalId == asked.ExternalId) ?? asked;
                foreach (var type in types)
                {
                    var exists = Server.Documents.Any(d => d.ExternalEmployeeId == asked.ExternalId && d.DocumentTypeId == type.Id
                        && (filter.ExpiryDate == null || d.ExpiryDate == null || d.ExpiryDate > filter.ExpiryDate));
                    if (exists == filter.DocumentExists)
                    {
                        rows.Add(new ReportDataOut { Employee = employee, DocumentType = type });
                    }
                }
            }
            return Ok(rows);
        }
    }
}
