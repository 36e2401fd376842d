// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;
using System.Linq;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Filters;
using PersonalFilesApi.BusinessModel.Message;
using PersonalFilesApi.Client;

namespace PersonalFilesApi.Client.ClientImplementation
{
    /// <summary>
    /// Groups of an employee's documents in a section; a new group gets the next number of its
    /// employee and section.
    /// </summary>
    public class DocumentGroupsCli : CliBase
    {
        public DocumentGroupsCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        public ResponseMessageWithData<List<Group>> FindGroups(GroupFilter filter)
        {
            return Ok(Server.Groups.Where(g => (string.IsNullOrEmpty(filter?.Name) || (g.Name != null && g.Name.IndexOf(filter.Name, StringComparison.OrdinalIgnoreCase) >= 0))
                && (filter?.EmployeeExternalId == null || filter.EmployeeExternalId.Count == 0 || (g.ExternalEmployeeId.HasValue && filter.EmployeeExternalId.Contains(g.ExternalEmployeeId.Value)))
                && (filter?.SectionIds == null || filter.SectionIds.Count == 0 || (g.SectionId.HasValue && filter.SectionIds.Contains(g.SectionId.Value)))).ToList());
        }

        public ResponseMessageWithData<Group> AddUpdateDocumentGroup(Group group)
        {
            if (string.IsNullOrWhiteSpace(group.Name))
            {
                return Error<Group>("Nazwa grupy jest wymagana");
            }
            var employee = Server.Employees.FirstOrDefault(e => e.ExternalId == group.ExternalEmployeeId || e.Id == group.EmployeeId);
            group.EmployeeId = employee?.Id ?? group.EmployeeId;
            group.ExternalEmployeeId = employee?.ExternalId ?? group.ExternalEmployeeId;
            if (group.Id == 0)
            {
                var same = Server.Groups.Where(g => g.ExternalEmployeeId == group.ExternalEmployeeId && g.SectionId == group.SectionId).ToList();
                group.Id = Server.NextId();
                group.CreateDate = DateTime.Now;
                group.Number = same.Count == 0 ? 1 : same.Max(g => g.Number) + 1;
            }
            Server.Groups.RemoveAll(g => g.Id == group.Id);
            Server.Groups.Add(group);
            return Ok(group);
        }

        /// <summary>
        /// Removes the group; its documents stay, without a group.
        /// </summary>
        public ResponseMessageWithData<string> DeleteDocumentGroup(string id)
        {
            long.TryParse(id, out var groupId);
            if (Server.Groups.RemoveAll(g => g.Id == groupId) == 0)
            {
                return Error<string>("Grupa nie istnieje");
            }
            Server.Documents.Where(d => d.GroupId == groupId).ToList().ForEach(d => d.GroupId = null);
            return Ok(id);
        }

        public ResponseMessageWithData<string> DeleteGroupAndAllDocumentsAssigned(string id)
        {
            long.TryParse(id, out var groupId);
            if (Server.Groups.RemoveAll(g => g.Id == groupId) == 0)
            {
                return Error<string>("Grupa nie istnieje");
            }
            var documentIds = Server.Documents.Where(d => d.GroupId == groupId).Select(d => d.Id).ToList();
            Server.Documents.RemoveAll(d => documentIds.Contains(d.Id));
            Server.DocumentFiles.RemoveAll(f => f.DocumentId.HasValue && documentIds.Contains(f.DocumentId.Value));
            return Ok(id);
        }
    }
}
