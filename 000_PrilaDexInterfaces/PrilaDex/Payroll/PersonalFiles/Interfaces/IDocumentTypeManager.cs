/*
 * Gives the document types both as List<object> and as List<DocumentType>, saves and refreshes
 * them, and looks up a type's id by short name as a nullable long.
 */
using System.Collections.Generic;
using PersonalFilesApi.BusinessModel;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// Document types on the personal-files server.
    /// </summary>
    public interface IDocumentTypeManager
    {
        bool IsConnectionActive();

        List<object> GetAllDocumentTypes();

        List<DocumentType> GetDocumentTypes();

        bool AddUpdateDocumentType(DocumentType documentType);

        bool RefreshDocumentTypes();

        long? GetDocumetTypeId(string docTypeShortName);
    }
}
