/*
 * Wraps the document-type operations of the personal-files API: listing types, adding or updating
 * one type, finding a type's id by short name, and seeding the server from an embedded JSON
 * resource. Every method checks the connection and obtains a client from the connection manager.
 * Each then treats an unsuccessful response as an exception. Failures surface differently per
 * method: GetAllDocumentTypes and GetDocumetTypeId rethrow, GetDocumentTypes returns an empty
 * list, and AddUpdateDocumentType and RefreshDocumentTypes return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Practices.Unity;
using Newtonsoft.Json;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;
using PersonalFilesApi.Client;
using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles.UpgradeResource;
using PrilaDex.Payroll.PersonalFiles.Interfaces;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class DocumentTypeManager : IDocumentTypeManager
    {
        private readonly IUnityContainer container;
        private readonly IConnectionManager connectionManager;

        public DocumentTypeManager(IUnityContainer container, IConnectionManager connectionManager)
        {
            this.container = container;
            this.connectionManager = connectionManager;
        }

        public bool IsConnectionActive()
        {
            return connectionManager.IsConnectionActive();
        }

        /// <summary>
        /// Projects each API type into a DocumentTypeData, with the DocumentTypeDefinition enum
        /// stored as its int value, and returns the projections typed as object. Unlike
        /// GetDocumentTypes, any failure reaches the caller.
        /// </summary>
        public List<object> GetAllDocumentTypes()
        {
            var documentTypes = new List<object>();

            try
            {
                if (!connectionManager.IsConnectionActive())
                {
                    throw new Exception(PersonalFilesResources.NoConnection);
                }

                var documentTypeCli = connectionManager.GetDocumentTypeClient();

                if (documentTypeCli == null)
                {
                    throw new Exception("brak klienta dokumentów");
                }
                var documentTypesRes = documentTypeCli.GetAllDocumentTypes();

                if (!documentTypesRes.Success)
                {
                    throw new Exception(documentTypesRes.ErrorMsg);
                }

                documentTypesRes.Data.ForEach(t => documentTypes.Add(new DocumentTypeData
                {
                    Id = t.Id,
                    Name = t.Name,
                    ShortName = t.ShortName,
                    DocTypeDef = (int)t.DocumentTypeDefinition
                }));
            }
            catch
            {
                throw;
            }

            return documentTypes;
        }

        /// <summary>
        /// Issues the same request as GetAllDocumentTypes but returns the API objects unchanged and
        /// turns every failure into an empty list.
        /// </summary>
        public List<DocumentType> GetDocumentTypes()
        {
            try
            {
                if (!connectionManager.IsConnectionActive())
                {
                    throw new Exception(PersonalFilesResources.NoConnection);
                }

                var documentTypeCli = connectionManager.GetDocumentTypeClient();

                if (documentTypeCli == null)
                {
                    throw new Exception("brak klienta dokumentów");
                }

                var documentTypesRes = documentTypeCli.GetAllDocumentTypes();

                if (!documentTypesRes.Success)
                {
                    throw new Exception(documentTypesRes.ErrorMsg);
                }
                return documentTypesRes.Data;
            }
            catch
            {
                return new List<DocumentType>();
            }
        }

        /// <summary>
        /// A null argument returns false without contacting the server; otherwise true means the
        /// server reported success.
        /// </summary>
        public bool AddUpdateDocumentType(DocumentType documentType)
        {
            if (documentType == null)
            {
                return false;
            }

            try
            {
                // Only this method passes false to IsConnectionActive; what that argument changes
                // is up to the connection manager.
                if (!connectionManager.IsConnectionActive(false))
                {
                    throw new Exception(PersonalFilesResources.NoConnection);
                }

                var documentTypeCli = connectionManager.GetDocumentTypeClient();

                if (documentTypeCli == null)
                {
                    throw new Exception("brak klienta dokumentów");
                }

                var documentTypeRes = documentTypeCli.AddUpdateDocumentType(documentType);

                if (!documentTypeRes.Success)
                {
                    throw new Exception(documentTypeRes.ErrorMsg);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Adds to the server those document types from the embedded UpgradeResource.DocumentTypes
        /// JSON that it lacks. Returns true when there is nothing to add and after a successful
        /// bulk add. Returns false when the section client is missing, when the section query
        /// fails, or on any exception.
        /// </summary>
        public bool RefreshDocumentTypes()
        {
            try
            {
                if (!connectionManager.IsConnectionActive())
                {
                    throw new Exception(PersonalFilesResources.NoConnection);
                }

                var documentTypeCli = connectionManager.GetDocumentTypeClient();

                if (documentTypeCli == null)
                {
                    throw new Exception("brak klienta dokumentów");
                }

                var allDocument = documentTypeCli.GetAllDocumentTypes();

                if (!allDocument.Success)
                {
                    throw new Exception(allDocument.ErrorMsg);
                }

                // The resource bytes are decoded with Encoding.Default, so non-ASCII names read
                // correctly only if the resource was saved in that encoding.
                using (var sReader = new StreamReader(new MemoryStream(UpgradeResource.DocumentTypes), Encoding.Default))
                {
                    if (sReader == null)
                    {
                        return true;
                    }

                    var json = string.Empty;

                    using (sReader)
                    {
                        json = sReader.ReadToEnd();
                    }

                    // A JSON null or an empty array ends the refresh successfully with nothing
                    // sent.
                    var dTypes = JsonConvert.DeserializeObject<List<DocumentTypeUpgrade>>(json);

                    if (dTypes == null || dTypes.Count == 0)
                    {
                        return true;
                    }


                    var sectionClient = connectionManager.GetSectionClient(true);

                    if (sectionClient == null)
                    {
                        return false;
                    }

                    var sectionsRes = sectionClient.GetAllSections();

                    if (!sectionsRes.Success)
                    {
                        return false;
                    }

                    // Sections are matched by exact name. If several share a name, the first one
                    // returned wins. An item with no matching section keeps the SectionId it was
                    // deserialized with.
                    foreach (DocumentTypeUpgrade item in dTypes)
                    {
                        var section = sectionsRes.Data.FirstOrDefault(x => x.Name == item.SectionName);

                        if (section != null)
                        {
                            item.SectionId = section.Id;
                        }
                    }

                    // Keeps only items whose ShortName is absent on the server and whose SectionId
                    // is set and non-zero. Example: the resource lists A (section found, id 5), B
                    // (short name already on the server) and C (section not found, no id in the
                    // JSON); only A is sent.
                    var documentsTypes = dTypes.Where(p => !allDocument.Data.Any(p2 => p2.ShortName == p.ShortName) && p.SectionId.HasValue && p.SectionId != 0)
                        .Select(x => new DocumentType
                        {
                            Name = x.Name,
                            ShortName = x.ShortName,
                            SectionId = x.SectionId,
                            IsActive = x.IsActive,
                            DocumentTypeDefinition = x.DocumentTypeDefinition
                        })
                    .ToList();

                    if (documentsTypes == null || documentsTypes.Count == 0)
                    {
                        return true;
                    }


                    // All new types are sent in one AddUpdateDocumentTypes call; a failed response
                    // becomes an exception and so a false result.
                    var documentTypeRes = documentTypeCli.AddUpdateDocumentTypes(documentsTypes);

                    if (!documentTypeRes.Success)
                    {
                        throw new Exception(documentTypeRes.ErrorMsg);
                    }
                }
            }

            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null or empty name returns null before any connection check. Otherwise the id is
        /// returned only when exactly one type matches; zero or several matches give null.
        /// </summary>
        public long? GetDocumetTypeId(string docTypeShortName)
        {
            try
            {
                if (string.IsNullOrEmpty(docTypeShortName))
                {
                    return null;
                }

                if (!connectionManager.IsConnectionActive())
                {
                    throw new Exception(PersonalFilesResources.NoConnection);
                }

                var documentTypeCli = connectionManager.GetDocumentTypeClient(true);

                if (documentTypeCli == null)
                {
                    throw new Exception("brak klienta dokumentów");
                }

                // The search is by example: a single DocumentType with only ShortName filled in.
                var documentTypesRes = documentTypeCli.FindDocumentTypes(new List<DocumentType>{
                    new DocumentType {
                        ShortName = docTypeShortName
                    }
                });

                if (!documentTypesRes.Success)
                {
                    throw new Exception(documentTypesRes.ErrorMsg);
                }

                if( documentTypesRes.Data != null && documentTypesRes.Data.Count == 1)
                {
                    return documentTypesRes.Data[0].Id;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Every failure, including the connection and client checks, propagates to the
                // caller.
                throw ex;
            }
        }
    }
}
