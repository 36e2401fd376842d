/*
 * Reads, sends, updates and deletes employee documents and their files. A document is sent for an
 * employee given either as an external int id or as IEmplData, with or without a Group. The
 * SendAndReturnDocument forms return the Document, the SendDocument forms only a bool.
 */
using System;
using System.Collections.Generic;
using PersonalFilesApi.BusinessModel;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// Employee documents on the personal-files server.
    /// </summary>
    public interface IDocumentManager
    {
        /// <summary>
        /// The id is a Guid here but a string in DeleteDocument and GetDocumentFiles.
        /// </summary>
        Document GetDocument(Guid id);

        /// <summary>
        /// FindDocuments and GetDocuments have the same signature.
        /// </summary>
        List<Document> FindDocuments(IDocumentFilters filters);

        List<Document> GetDocuments(IDocumentFilters filters);

        void FillDocumentData(Document doc);

        /// <summary>
        /// Like the one-argument form, but with the status, type and localization lists supplied by
        /// the caller.
        /// </summary>
        void FillDocumentData(Document doc, List<DocumentStatus> docStatuses, List<DocumentType> doctypes, List<Localization> localizations);

        bool DeleteDocument(string id);

        List<DocumentFile> GetDocumentFiles(string documentId);

        /// <summary>
        /// Takes the files as a list of strings, not as DocumentFile objects.
        /// </summary>
        bool RemoveDocumentFiles(List<string> files);

        /// <summary>
        /// All send overloads share the same trailing optional parameters: files to attach null,
        /// isActive false, and no description, expiry date or localization.
        /// </summary>
        bool SendDocument(int externalEmployeeId, Group group, Guid? employeeId, DateTime? issueDate, long documentTypeId, long? documentStatusId, List<IFileToImport> documentFilesPaths = null, bool isActive = false, string description = null, DateTime? expiryDate = null, long? localizationId = null);

        Document SendAndReturnDocument(int externalEmployeeId, Group group, Guid? employeeId, DateTime? issueDate, long documentTypeId, long? documentStatusId, List<IFileToImport> documentFilesPaths = null, bool isActive = false, string description = null, DateTime? expiryDate = null, long? localizationId = null);

        bool SendDocument(IEmplData employee, Guid? employeeId, DateTime? issueDate, long documentTypeId, long? documentStatusId, List<IFileToImport> documentFilesPaths = null, bool isActive = false, string description = null, DateTime? expiryDate = null, long? localizationId = null);

        bool SendDocument(IEmplData employee, Group group, Guid? employeeId, DateTime? issueDate, long documentTypeId, long? documentStatusId, List<IFileToImport> documentFilesPaths = null, bool isActive = false, string description = null, DateTime? expiryDate = null, long? localizationId = null);

        Document SendAndReturnDocument(IEmplData employee, Group group, Guid? employeeId, DateTime? issueDate, long documentTypeId, long? documentStatusId, List<IFileToImport> documentFilesPaths = null, bool isActive = false, string description = null, DateTime? expiryDate = null, long? localizationId = null);

        bool UpdateDocument(Document document);
    }
}
