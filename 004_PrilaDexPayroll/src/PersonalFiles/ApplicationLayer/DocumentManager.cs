/*
 * Reads, searches, creates, updates and deletes personnel-file documents and their attached files.
 * It works through clients obtained from the connection manager and checks for an active
 * connection before each remote call. Search results are enriched by FillDocumentData, which
 * resolves status, type and localization objects from caches reached via the Unity container and
 * fetches employees remotely. The public creation overloads end in one of the two
 * SendAndReturnDocument overloads, which default status, localization and expiry, build the
 * document with CreateDocument and post it through the private SendDocument; UpdateDocument uses
 * the same private call. Most remote failures surface as exceptions carrying the response error
 * text, while GetDocument and RemoveDocumentFiles report failure by returning null or false.
 */
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Filters;
using PersonalFilesApi.BusinessModel.Message;
using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Cache;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    /// <summary>
    /// Holds no state beyond the two injected services, so every call reads the caches and obtains
    /// its clients afresh.
    /// </summary>
    public class DocumentManager : IDocumentManager
    {
        /// <summary>
        /// Used to read the status, type and localization caches and to resolve managers on demand.
        /// </summary>
        private IUnityContainer container;
        /// <summary>
        /// Source of the connection check and of the document, document-file and employee clients.
        /// </summary>
        private IConnectionManager connectionManager;

        public DocumentManager(IUnityContainer container, IConnectionManager connectionManager)
        {
            this.container = container;
            this.connectionManager = connectionManager;
        }

        /// <summary>
        /// Looks up one document by sending FindDocuments a probe Document that carries only the
        /// id, then takes the first match and fills its related objects. Any exception is swallowed
        /// and yields null, including a missing connection or a failure inside FillDocumentData. An
        /// unsuccessful response or an empty result also gives null, because FillDocumentData
        /// ignores null.
        /// </summary>
        public Document GetDocument(Guid id)
        {
            Document result = null;
            try
            {
                if (!connectionManager.IsConnectionActive(false))
                {
                    throw new Exception(PersonalFilesResources.NoConnection);
                }
                var response = connectionManager.GetDocumentClient(false).FindDocuments(new List<Document> { new Document
                {
                    Id = id
                }});
                if (response.Success && response.Data != null)
                {
                    result = response.Data.FirstOrDefault();
                    FillDocumentData(result);
                }
                return result;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Searches through the server-side filter call: the selected sections, types, employees,
        /// states and localizations are reduced to id lists and sent in a single DocumentFilter,
        /// unlike GetDocuments, which expands the filters into probe documents. Returns null when
        /// the client is missing or the call succeeds without data, and throws with the response
        /// error message when the call fails.
        /// </summary>
        public List<Document> FindDocuments(IDocumentFilters filters)
        {
            if (!connectionManager.IsConnectionActive(false))
            {
                throw new Exception(PersonalFilesResources.NoConnection);
            }
            var client = connectionManager.GetDocumentClient(false);
            var employeeClient = connectionManager.GetEmployeeClient(false);
            if (client != null)
            {                
                // Employees are matched through their id field, which is sent as the external
                // employee id list.
                var docFilter = new DocumentFilter
                {
                    SectionIds = filters.Sections.Select(x => x.Id).ToList(),
                    DocumentTypeIds = filters.DocumentTypes.Select(x => x.Id).ToList(),
                    EmployeeExternalIds = filters.Employees.Select(x => x.id).ToList(),
                    DocumentStateIds = filters.DocumentStates.Select(x => x.Id).ToList(),
                    LocalizationIds = filters.Localizations.Select(x => x.Id).ToList(),
                    GroupName = filters.GroupName,            
                };
                var response = client.FilterDocuments(docFilter);
                if (response.Success && response.Data != null)
                {
                    // The three caches are read once per call and reused for every returned
                    // document.
                    var docStatuses = DocumentStatusCache.Get(container);
                    var doctypes = DocumentTypesCache.Get(container);
                    var localizations = LocalizationsCache.Get(container);
                    foreach (var d in response.Data)
                    {
                        FillDocumentData(d, docStatuses, doctypes, localizations);
                    }
                    return response.Data;
                }
                else if (response.Success == false)
                {
                    throw new Exception(response.ErrorMsg);
                }
            }
            return null;
        }

        /// <summary>
        /// Gets documents by filter
        /// </summary>
        /// <param name="filters">Filter for documents</param>
        public List<Document> GetDocuments(IDocumentFilters filters)
        {
            if (!connectionManager.IsConnectionActive(false))
            {
                throw new Exception(PersonalFilesResources.NoConnection);
            }
            var client = connectionManager.GetDocumentClient(false);
            var employeeClient = connectionManager.GetEmployeeClient(false);
            var docStatuses = DocumentStatusCache.Get(container);
            var doctypes = DocumentTypesCache.Get(container);
            if (client != null)
            {
                // Builds a list of probe documents in which each probe combines one value from
                // every non-empty filter, and sends the whole list in one FindDocuments call. For
                // example, two document types, three employees, two states and two localizations
                // give 2×3=6 probes, then 12 after states, then 24 after localizations.
                List<Document> documents = new List<Document>();
                if (filters != null)
                {
                    List<Document> partialResult = new List<Document>();
                    List<DocumentType> actualDocTypes = null;
                    // An explicit document-type filter takes precedence, and sections are used to
                    // derive types only when no type is selected.
                    if (filters.DocumentTypes != null && filters.DocumentTypes.Count > 0)
                    {
                        actualDocTypes = filters.DocumentTypes;
                    }
                    else if (filters.DocumentTypes == null || (filters.DocumentTypes != null && filters.DocumentTypes.Count == 0))
                    {
                        //fill document types from sections
                        if (filters.Sections != null && filters.Sections.Count > 0)
                        {
                            var sectionIds = filters.Sections.Select(x => x.Id).ToList();
                            // Keeps cached types whose SectionId is set and among the selected
                            // sections; if none match, the list is empty and the employee-only
                            // branch below is used instead.
                            actualDocTypes = DocumentTypesCache.Get(container).Where(x => x.SectionId.HasValue && sectionIds.Contains(x.SectionId.Value)).ToList();
                        }
                    }

                    if (actualDocTypes != null && actualDocTypes.Count > 0)
                    {
                        // Each type is paired with every selected employee, or stands alone as a
                        // probe when no employee is selected.
                        foreach (var dt in actualDocTypes)
                        {
                            if (filters.Employees != null && filters.Employees.Count > 0)
                            {
                                foreach (var e in filters.Employees)
                                {
                                    Document doc = new Document
                                    {
                                        DocumentTypeId = dt.Id,
                                        ExternalEmployeeId = e.id
                                    };
                                    partialResult.Add(doc);
                                }
                            }
                            else
                            {
                                Document doc = new Document
                                {
                                    DocumentTypeId = dt.Id,
                                };
                                partialResult.Add(doc);
                            }
                        }
                    }
                    else if (filters.Employees != null && filters.Employees.Count > 0)
                    {
                        // With no types, one probe is built per employee.
                        foreach (var e in filters.Employees)
                        {
                            Document doc = new Document
                            {
                                ExternalEmployeeId = e.id
                            };
                            partialResult.Add(doc);
                        }
                    }

                    // The expiry date is stamped on every probe built so far, before the state and
                    // localization expansion, or becomes a probe of its own when nothing else was
                    // selected.
                    if (filters.ExpiryDate != null)
                    {
                        if (partialResult.Count > 0)
                        {
                            foreach (var item in partialResult)
                            {
                                item.ExpiryDate = filters.ExpiryDate;
                            }
                        }
                        else
                        {
                            partialResult.Add(new Document { ExpiryDate = filters.ExpiryDate });
                        }
                    }

                    // States multiply the probes: each existing probe is cloned once per state
                    // into documents, and if there are no probes yet, each state becomes its own
                    // probe.
                    if (filters.DocumentStates != null && filters.DocumentStates.Count > 0)
                    {
                        if (partialResult.Count > 0)
                        {
                            foreach (var item in filters.DocumentStates)
                            {
                                foreach (var pr in partialResult)
                                {
                                    var doc = pr.CloneDocumentForFilter();
                                    doc.DocumentStatusId = item.Id;
                                    documents.Add(doc);
                                }
                            }
                        }
                        else
                        {
                            foreach (var item in filters.DocumentStates)
                            {
                                partialResult.Add(new Document { DocumentStatusId = item.Id });
                            }
                            documents.AddRange(partialResult);
                        }
                    }
                    else
                    {
                        // Without a state filter, the probes pass to documents unchanged.
                        documents.AddRange(partialResult);
                    }


                    // Localizations multiply documents the same way and replace the list with the
                    // clones. Documents can only be empty here when partialResult is empty too, so
                    // in that case each localization becomes its own probe.
                    if (filters.Localizations != null && filters.Localizations.Count > 0)
                    {
                        if (documents.Count > 0)
                        {
                            List<Document> localizationDocuments = new List<Document>();
                            foreach (var lo in filters.Localizations)
                            {
                                foreach (var doc in documents)
                                {
                                    var ndoc = doc.CloneDocumentForFilter();
                                    ndoc.LocalizationId = lo.Id;
                                    localizationDocuments.Add(ndoc);
                                }
                            }
                            documents.Clear();
                            documents = localizationDocuments;
                        }
                        else
                        {
                            foreach (var item in filters.Localizations)
                            {
                                partialResult.Add(new Document { LocalizationId = item.Id });
                            }
                            documents.AddRange(partialResult);
                        }
                    }
                }
                // With no filters, or no selected values, the list is empty, so a single blank
                // probe is sent instead of an empty list.
                if (documents.Count == 0)
                {
                    documents.Add(new Document { });
                }
                // On success, every result is filled using the status and type caches read at the
                // start. A failed response throws, and a successful response without data returns
                // null, as a missing client does.
                var response = client.FindDocuments(documents);
                if (response.Success && response.Data != null)
                {
                    var localizations = LocalizationsCache.Get(container);
                    foreach (var d in response.Data)
                    {
                        FillDocumentData(d, docStatuses, doctypes, localizations);
                    }
                    return response.Data;
                }
                else if (response.Success == false)
                {
                    throw new Exception(response.ErrorMsg);
                }
            }
            return null;
        }
        /// <summary>
        /// Single-document overload that loads the three caches and delegates; a null document is
        /// ignored.
        /// </summary>
        public void FillDocumentData(Document doc)
        {
            if (doc == null)
            {
                return;
            }
            var docStatuses = DocumentStatusCache.Get(container);
            var doctypes = DocumentTypesCache.Get(container);
            var localizations = LocalizationsCache.Get(container);
            FillDocumentData(doc, docStatuses, doctypes, localizations);
        }
        /// <summary>
        /// Fills only related objects that are still null, so already populated documents keep
        /// their values. The employee is fetched remotely by EmployeeId in Guid string form, and a
        /// failed response without data throws. Status, type and localization are matched by id in
        /// the supplied lists and stay null when an id has no match or a list is null.
        /// </summary>
        public void FillDocumentData(Document doc, List<DocumentStatus> docStatuses, List<DocumentType> doctypes, List<Localization> localizations)
        {
            if (doc == null)
            {
                return;
            }

            if (doc.Employee == null)
            {
                if (doc.EmployeeId.HasValue)
                {
                    var response = connectionManager.GetEmployeeClient(false).GetEmployeeById(doc.EmployeeId.Value.ToString());
                    if (response != null && (response.Success || response.Data != null))
                    {
                        doc.Employee = response.Data;
                    }
                    else if (response.Success == false)
                    {
                        throw new Exception(response.ErrorMsg);
                    }
                }
            }

            if (doc.DocumentStatus == null)
            {
                if (doc.DocumentStatusId.HasValue && docStatuses != null)
                {
                    doc.DocumentStatus = docStatuses.Where(x => x.Id.Equals(doc.DocumentStatusId.Value)).FirstOrDefault();
                }
            }


            if (doc.DocumentType == null)
            {
                if (doc.DocumentTypeId.HasValue && doctypes != null)
                {
                    doc.DocumentType = doctypes.Where(x => x.Id.Equals(doc.DocumentTypeId.Value)).FirstOrDefault();
                }
            }

            if (doc.Localization == null)
            {
                if (doc.LocalizationId.HasValue && localizations != null)
                {
                    doc.Localization = localizations.Where(x => x.Id.Equals(doc.LocalizationId.Value)).FirstOrDefault();
                }
            }

        }

        /// <summary>
        /// Deletes a document on the server by id. A missing connection, a missing client or an
        /// unsuccessful response throws, so the method returns true or throws.
        /// </summary>
        public bool DeleteDocument(string id)
        {
            if (!connectionManager.IsConnectionActive(true))
            {
                throw new Exception(PersonalFilesResources.NoConnection);
            }
            ResponseMessageWithData<string> response = null;
            var client = connectionManager.GetDocumentClient(false);
            if (client == null)
            {
                throw new Exception("Brak klienta plików dokumentu");
            }
            response = client.DeleteDocument(id);
            if (!response.Success)
            {
                throw new Exception(response.ErrorMsg);
            }
            return true;
        }

        /// <summary>
        /// Returns the files attached to a document and throws on a missing connection, a missing
        /// client or an unsuccessful response.
        /// </summary>
        public List<DocumentFile> GetDocumentFiles(string documentId)
        {
            if (!connectionManager.IsConnectionActive(true))
            {
                throw new Exception(PersonalFilesResources.NoConnection);
            }
            ResponseMessageWithData<List<DocumentFile>> response = null;
            var client = connectionManager.GetDocumentFileClient(false);
            if (client == null)
            {
                throw new Exception("Brak klienta plików dokumentu");
            }
            response = client.GetDocumentFilesById(documentId);
            if (!response.Success)
            {
                throw new Exception(response.ErrorMsg);
            }
            return response.Data;
        }

        /// <summary>
        /// Deletes several document files in one call. Unlike the other operations, it reports any
        /// failure as false instead of throwing, including a missing connection.
        /// </summary>
        public bool RemoveDocumentFiles(List<string> files)
        {
            try
            {
                if (!connectionManager.IsConnectionActive(true))
                {
                    throw new Exception(PersonalFilesResources.NoConnection);
                }
                ResponseMessageWithData<string> response = null;
                var client = connectionManager.GetDocumentFileClient(false);
                if (client == null)
                {
                    throw new Exception("brak klienta plików dokumentu");
                }
                response = client.DeleteDocumentFiles(files);
                if (!response.Success)
                {
                    throw new Exception(response.ErrorMsg);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The called method throws on an unsuccessful response, so this wrapper returns false only
        /// when the response succeeds without data.
        /// </summary>
        public bool SendDocument(int externalEmployeeId, Group group, Guid? employeeId, DateTime? issueDate, long documentTypeId, long? documentStatusId, List<IFileToImport> documentFilesPaths = null, bool isActive = false, string description = null, DateTime? expiryDate = null, long? localizationId = null)
        {
            return SendAndReturnDocument(externalEmployeeId, group, employeeId, issueDate, documentTypeId, documentStatusId, documentFilesPaths, isActive, description, expiryDate, localizationId) != null;
        }

        /// <summary>
        /// Stworzenie dokumentu
        /// </summary>
        /// <param name="issueDate">Od kiedy jest ten dokument ważny</param>
        /// <param name="documentFilesPaths">Ścieżki do plików w aplikacji</param>
        public Document SendAndReturnDocument(int externalEmployeeId, Group group, Guid? employeeId, DateTime? issueDate, long documentTypeId, long? documentStatusId, List<IFileToImport> documentFilesPaths = null, bool isActive = false, string description = null, DateTime? expiryDate = null, long? localizationId = null)
        {
            // An unset status or localization falls back to the cache defaults.
            if (documentStatusId == null)
            {
                documentStatusId = DocumentStatusCache.GetDefaultDocumentStatusId(container);
            }
            if (localizationId == null)
            {
                localizationId = LocalizationsCache.GetDefaultLocalization(container).Id;
            }
            if (expiryDate == null)
            {
                // Runs only when no expiry date was passed. For a type whose Expires is true, the
                // date becomes DateTime.MaxValue, which CreateDocument then truncates to midnight
                // of that day; other types keep no expiry.
                if (DocumentTypesCache.Get(container).Find(x => x.Id == documentTypeId).Expires == true)
                {
                    expiryDate = DateTime.MaxValue;
                }
            }
            var response = SendDocument(CreateDocument(externalEmployeeId, group, employeeId, issueDate, documentTypeId, documentStatusId.Value, documentFilesPaths, isActive, description, expiryDate, localizationId));
            if (response.Success)
            {
                return response.Data;
            }
            // The error text is ErrorMsg, with ErrorCodeMsg used when ErrorMsg is empty.
            throw new Exception(string.IsNullOrEmpty(response.ErrorMsg) ? response.ErrorCodeMsg : response.ErrorMsg);
        }

        /// <summary>
        /// Overload without a group: it passes null, so no group is saved before posting.
        /// </summary>
        public bool SendDocument(IEmplData employee, Guid? employeeId, DateTime? issueDate, long documentTypeId, long? documentStatusId, List<IFileToImport> documentFilesPaths = null, bool isActive = false, string description = null, DateTime? expiryDate = null, long? localizationId = null)
        {
            return SendAndReturnDocument(employee, null, employeeId, issueDate, documentTypeId, documentStatusId, documentFilesPaths, isActive, description, expiryDate, localizationId) != null;
        }
        /// <summary>
        /// Stworzenie dokumentu
        /// </summary>
        /// <param name="issueDate">Od kiedy jest ten dokument ważny</param>
        /// <param name="documentFilesPaths">Ścieżki do plików w aplikacji</param>
        public bool SendDocument(IEmplData employee, Group group, Guid? employeeId, DateTime? issueDate, long documentTypeId, long? documentStatusId, List<IFileToImport> documentFilesPaths = null, bool isActive = false, string description = null, DateTime? expiryDate = null, long? localizationId = null)
        {
            return SendAndReturnDocument(employee, group, employeeId, issueDate, documentTypeId, documentStatusId, documentFilesPaths, isActive, description, expiryDate, localizationId) != null;
        }

        /// <summary>
        /// Same flow as the external-id overload, with two preparation steps first. An employee
        /// whose Flags lack the SynchronizedwithDms bit is synchronized through IEmployeeManager,
        /// and a group whose Id is 0 is saved through IDocumentGroups so that the document carries
        /// the stored group. The employee's id field becomes the external employee id.
        /// </summary>
        public Document SendAndReturnDocument(IEmplData employee, Group group, Guid? employeeId, DateTime? issueDate, long documentTypeId, long? documentStatusId, List<IFileToImport> documentFilesPaths = null, bool isActive = false, string description = null, DateTime? expiryDate = null, long? localizationId = null)
        {
            if ((employee.Flags & (long)EmployeeFlag.SynchronizedwithDms) != (long)EmployeeFlag.SynchronizedwithDms)
            {
                container.Resolve<IEmployeeManager>().SynchronizeEmployee(employee);
            }
            // A null group skips this step, because a null Id compared with 0 is false.
            if (group?.Id == 0)
            {
                var groupManager = container.Resolve<IDocumentGroups>();
                group = groupManager.AddUpdateGroup(group);
            }
            if (documentStatusId == null)
            {
                documentStatusId = DocumentStatusCache.GetDefaultDocumentStatusId(container);
            }
            if (localizationId == null)
            {
                localizationId = LocalizationsCache.GetDefaultLocalization(container).Id;
            }
            if (expiryDate == null)
            {
                if (DocumentTypesCache.Get(container).Find(x => x.Id == documentTypeId).Expires == true)
                {
                    expiryDate = DateTime.MaxValue;
                }
            }
            var response = SendDocument(CreateDocument(employee.id, group, employeeId, issueDate, documentTypeId, documentStatusId.Value, documentFilesPaths, isActive, description, expiryDate, localizationId));
            if (response.Success)
            {
                return response.Data;
            }
            // Only ErrorMsg is used here, without the ErrorCodeMsg fallback.
            throw new Exception(response.ErrorMsg);
        }

        /// <summary>
        /// Applies the same expiry default as creation and saves a new group (Id 0) before posting.
        /// GroupId is then copied from the saved group, so the posted document refers to the stored
        /// group. An unsuccessful response throws, so the method returns true or throws.
        /// </summary>
        public bool UpdateDocument(Document document)
        {
            try
            {
                if (document.ExpiryDate == null)
                {
                    if (DocumentTypesCache.Get(container).Find(x => x.Id == document.DocumentTypeId).Expires == true)
                    {
                        document.ExpiryDate = DateTime.MaxValue;
                    }
                }
                if (document.Group?.Id == 0)
                {
                    var groupManager = container.Resolve<IDocumentGroups>();
                    document.Group = groupManager.AddUpdateGroup(document.Group);
                    document.GroupId = document.Group?.Id;
                }
                var response = SendDocument(document);
                if (!response.Success)
                {
                    throw new Exception(string.IsNullOrEmpty(response.ErrorMsg) ? response.ErrorCodeMsg : response.ErrorMsg);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Shared posting step for creation and update. It checks the connection and the client,
        /// sets IssueDate to the current local time when it is null (which changes the passed
        /// document), and sends the document to AddUpdateDocument.
        /// </summary>
        private ResponseMessageWithData<Document> SendDocument(Document document)
        {
            if (!connectionManager.IsConnectionActive(true))
            {
                throw new Exception(PersonalFilesResources.NoConnection);
            }
            var client = connectionManager.GetDocumentClient(false);
            if (client == null)
            {
                throw new Exception("brak klienta dokumentów");
            }
            if (document.IssueDate == null)
            {
                document.IssueDate = DateTime.Now;
            }
            return client.AddUpdateDocument(document);
        }

        /// <summary>
        /// Builds the Document to post. When a file list is given, each path that exists is read
        /// fully into memory with its file name and signature data. Paths that do not exist are
        /// skipped, so the list may end up empty, while passing no list at all leaves DocumentFiles
        /// null.
        /// </summary>
        private Document CreateDocument(int externalEmployeeId, Group group, Guid? employeeId, DateTime? issueDate, long documentTypeId, long documentStatusId, List<IFileToImport> documentFilesPaths = null, bool isActive = false, string description = null, DateTime? expiryDate = null, long? localizationId = null)
        {
            List<DocumentFile> docFiles = null;
            if (documentFilesPaths != null)
            {
                docFiles = new List<DocumentFile>();
                foreach (var doc in documentFilesPaths)
                {
                    if (File.Exists(doc.Path))
                    {
                        docFiles.Add(new DocumentFile
                        {
                            Name = Path.GetFileName(doc.Path),
                            File = File.ReadAllBytes(doc.Path),
                            IsSigned = doc.IsSigned,
                            SignedDate = doc.SignedDate,
                            NameOfSignedFile = doc.NameOfSignedFile,
                        });
                    }
                }
            }

            container.Resolve<IUserSettingSynchronization>().GetCurrentUserMapingData();
            // ExpiryDate keeps only its date part, and GroupId mirrors the group's id, or is null
            // when there is no group.
            Document document = new Document
            {
                IssueDate = issueDate,
                DocumentTypeId = documentTypeId,
                DocumentStatusId = documentStatusId,
                DocumentFiles = docFiles,
                IsActive = isActive,
                Description = description,
                ExpiryDate = expiryDate.HasValue ? expiryDate.Value.Date : expiryDate,
                ExternalEmployeeId = externalEmployeeId,
                LocalizationId = localizationId,
                Group = group,
                GroupId = group?.Id,
            }; 
            return document;
        }
    }
}
