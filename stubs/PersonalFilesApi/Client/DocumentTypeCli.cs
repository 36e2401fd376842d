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
    /// Document types. The server keeps its own copies and answers with copies that carry the
    /// section's id; the section itself is filled in by the caller.
    /// </summary>
    public class DocumentTypeCli : CliBase
    {
        public DocumentTypeCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        public ResponseMessageWithData<List<DocumentType>> GetAllDocumentTypes()
        {
            return Ok(Server.DocumentTypes.Select(Copy).ToList());
        }

        /// <summary>
        /// Adds a type (Id 0) or replaces the one with the same Id; short names are unique.
        /// </summary>
        public ResponseMessageWithData<DocumentType> AddUpdateDocumentType(DocumentType documentType)
        {
            if (string.IsNullOrEmpty(documentType.Name) || string.IsNullOrEmpty(documentType.ShortName))
            {
                return Error<DocumentType>("Nazwa i skrót typu dokumentu są wymagane");
            }
            if (Server.DocumentTypes.Any(t => t.Id != documentType.Id && t.ShortName == documentType.ShortName))
            {
                return Error<DocumentType>("Typ dokumentu o tym skrócie już istnieje");
            }
            if (documentType.Id == 0)
            {
                documentType.Id = Server.NextId();
            }
            Server.DocumentTypes.RemoveAll(t => t.Id == documentType.Id);
            Server.DocumentTypes.Add(Copy(documentType));
            return Ok(documentType);
        }

        public ResponseMessageWithData<List<DocumentType>> AddUpdateDocumentTypes(List<DocumentType> documentTypes)
        {
            foreach (var documentType in documentTypes)
            {
                var reply = AddUpdateDocumentType(documentType);
                if (!reply.Success)
                {
                    return Error<List<DocumentType>>(reply.ErrorMsg);
                }
            }
            return Ok(documentTypes);
        }

        /// <summary>
        /// Search by example: the types matching any template on the fields it sets.
        /// </summary>
        public ResponseMessageWithData<List<DocumentType>> FindDocumentTypes(List<DocumentType> templates)
        {
            return Ok(Server.DocumentTypes.Where(t => templates.Any(x => (x.Id == 0 || x.Id == t.Id)
                && (x.ShortName == null || x.ShortName == t.ShortName) && (x.Name == null || x.Name == t.Name)
                && (x.SectionId == null || x.SectionId == t.SectionId))).Select(Copy).ToList());
        }

        private static DocumentType Copy(DocumentType t)
        {
            return new DocumentType
            {
                Id = t.Id,
                Name = t.Name,
                ShortName = t.ShortName,
                Description = t.Description,
                SectionId = t.SectionId,
                IsActive = t.IsActive,
                IsRequired = t.IsRequired,
                Expires = t.Expires,
                AfterDaysExpires = t.AfterDaysExpires,
                Sign = t.Sign,
                DocumentTypeDefinition = t.DocumentTypeDefinition,
            };
        }
    }
}
