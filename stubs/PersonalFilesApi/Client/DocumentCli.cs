// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;
using System.Linq;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Filters;
using PersonalFilesApi.BusinessModel.Message;

namespace PersonalFilesApi.Client
{
    /// <summary>
    /// Documents. The server keeps its own copies and answers with copies that carry ids (and
    /// the group); types, states and places are filled in by the caller from its dictionaries.
    /// A document with a new group (Id 0) creates it in the document's employee and section.
    /// </summary>
    public class DocumentCli : CliBase
    {
        public DocumentCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        /// <summary>
        /// Search by example: the documents matching any template on the fields it sets; a
        /// template's expiry date finds the documents that expire by then.
        /// </summary>
        public ResponseMessageWithData<List<Document>> FindDocuments(List<Document> templates)
        {
            return Ok(Server.Documents.Where(d => templates.Any(t => Matches(d, t))).Select(Copy).ToList());
        }

        public ResponseMessageWithData<List<Document>> FilterDocuments(DocumentFilter filter)
        {
            return Ok(Server.Documents.Where(d => Matches(d, filter)).Select(Copy).ToList());
        }

        /// <summary>
        /// Adds a document (empty Id) or replaces the stored one; new files are kept beside it.
        /// </summary>
        public ResponseMessageWithData<Document> AddUpdateDocument(Document document)
        {
            if (document.DocumentTypeId == null || !Server.DocumentTypes.Any(t => t.Id == document.DocumentTypeId))
            {
                return Error<Document>("Nieznany typ dokumentu");
            }
            var employee = Server.Employees.FirstOrDefault(e => e.ExternalId == document.ExternalEmployeeId || e.Id == document.EmployeeId);
            if (employee == null)
            {
                return Error<Document>("Pracownik nie istnieje w e-Teczce");
            }
            if (document.Id == Guid.Empty)
            {
                document.Id = Guid.NewGuid();
            }
            if (document.Group != null && document.Group.Id == 0)
            {
                document.Group.ExternalEmployeeId = employee.ExternalId;
                document.Group.SectionId = Server.DocumentTypes.First(t => t.Id == document.DocumentTypeId).SectionId;
                var group = new ClientImplementation.DocumentGroupsCli(Client).AddUpdateDocumentGroup(document.Group);
                if (!group.Success)
                {
                    return Error<Document>(group.ErrorMsg);
                }
                document.GroupId = group.Data.Id;
            }
            var stored = Copy(document);
            stored.EmployeeId = employee.Id;
            stored.ExternalEmployeeId = employee.ExternalId;
            stored.CreateDate = Server.Documents.FirstOrDefault(d => d.Id == stored.Id)?.CreateDate ?? DateTime.Now;
            stored.UpdateDate = DateTime.Now;
            stored.DocumentFiles = null;
            if (document.DocumentFiles != null)
            {
                foreach (var file in document.DocumentFiles.Where(f => f.Id == Guid.Empty))
                {
                    file.Id = Guid.NewGuid();
                    file.DocumentId = stored.Id;
                    Server.DocumentFiles.Add(file);
                }
            }
            Server.Documents.RemoveAll(d => d.Id == stored.Id);
            Server.Documents.Add(stored);
            return Ok(Copy(stored));
        }

        public ResponseMessageWithData<string> DeleteDocument(string id)
        {
            var guid = ParseId(id);
            if (Server.Documents.RemoveAll(d => d.Id == guid) == 0)
            {
                return Error<string>("Dokument nie istnieje");
            }
            Server.DocumentFiles.RemoveAll(f => f.DocumentId == guid);
            return Ok(id);
        }

        private static bool Matches(Document d, Document t)
        {
            return (t.Id == Guid.Empty || t.Id == d.Id)
                && (t.DocumentTypeId == null || t.DocumentTypeId == d.DocumentTypeId)
                && (t.ExternalEmployeeId == null || t.ExternalEmployeeId == d.ExternalEmployeeId)
                && (t.EmployeeId == null || t.EmployeeId == d.EmployeeId)
                && (t.DocumentStatusId == null || t.DocumentStatusId == d.DocumentStatusId)
                && (t.LocalizationId == null || t.LocalizationId == d.LocalizationId)
                && (t.GroupId == null || t.GroupId == d.GroupId)
                && (t.ExpiryDate == null || (d.ExpiryDate != null && d.ExpiryDate <= t.ExpiryDate));
        }

        private bool Matches(Document d, DocumentFilter f)
        {
            var type = Server.DocumentTypes.FirstOrDefault(t => t.Id == d.DocumentTypeId);
            var group = Server.Groups.FirstOrDefault(g => g.Id == d.GroupId);
            return In(f.SectionIds, type?.SectionId)
                && In(f.DocumentTypeIds, d.DocumentTypeId)
                && (f.EmployeeExternalIds == null || f.EmployeeExternalIds.Count == 0 || (d.ExternalEmployeeId.HasValue && f.EmployeeExternalIds.Contains(d.ExternalEmployeeId.Value)))
                && In(f.DocumentStateIds, d.DocumentStatusId)
                && In(f.LocalizationIds, d.LocalizationId)
                && (string.IsNullOrEmpty(f.GroupName) || (group?.Name != null && group.Name.IndexOf(f.GroupName, StringComparison.OrdinalIgnoreCase) >= 0));
        }

        private static bool In(List<long> ids, long? id)
        {
            return ids == null || ids.Count == 0 || (id.HasValue && ids.Contains(id.Value));
        }

        private Document Copy(Document d)
        {
            return new Document
            {
                Id = d.Id,
                GroupId = d.GroupId,
                Group = Server.Groups.FirstOrDefault(g => g.Id == d.GroupId),
                DocumentTypeId = d.DocumentTypeId,
                DocumentStatusId = d.DocumentStatusId,
                LocalizationId = d.LocalizationId,
                EmployeeId = d.EmployeeId,
                ExternalEmployeeId = d.ExternalEmployeeId,
                IssueDate = d.IssueDate,
                ExpiryDate = d.ExpiryDate,
                CreateDate = d.CreateDate,
                UpdateDate = d.UpdateDate,
                Number = d.Number,
                Description = d.Description,
                IsActive = d.IsActive,
            };
        }
    }
}
