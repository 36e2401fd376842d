/*
 * Keeps a process-wide cache of document types, loaded lazily from IDocumentTypeManager whenever
 * the list is null or empty. After a load, each type whose Section is unset but which has a
 * SectionId is linked to the matching entry from SectionsCache, which may load sections itself.
 * Any exception during loading leaves an empty list. Get never returns null, and an empty result
 * is loaded again on the next call.
 */
using Microsoft.Practices.Unity;
using PersonalFilesApi.Client;
using PersonalFilesApi.Client.Interfaces;
using PersonalFilesApi.BusinessModel;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System.Linq;
using s = PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles.ViewModels.PersonalFilesManageResource;
using PersonalFilesApi.BusinessModel.Message;
using System.Collections.Generic;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Cache
{
    public static class DocumentTypesCache
    {
        /// <summary>
        /// Null until the first load or AddOrRefresh; an empty list means nothing is cached.
        /// </summary>
        private static List<DocumentType> collection;

        public static void AddOrRefresh(List<DocumentType> documentTypes)
        {
            collection = documentTypes;
        }
        public static void Clear()
        { 
            collection = new List<DocumentType>();
        }
       
        /// <summary>
        /// Zwraca właściwość statyczną albo pobiera z bazy i zwraca
        /// </summary>
        public static List<DocumentType> Get(IUnityContainer container)
        {
            // An empty list counts as not loaded, so a source that really has no types is queried
            // on every call.
            if (collection == null || collection.Count == 0)
            {
                try
                {
                    collection = container.Resolve<IDocumentTypeManager>().GetDocumentTypes();
                    if (collection != null)
                    {
                        var sects = SectionsCache.Get(container);
                        if (sects != null && sects.Count > 0)
                        {
                            foreach (var docType in collection)
                            {
                                if (docType.Section == null)
                                {
                                    // Types with neither Section nor SectionId stay without a
                                    // section, and an id with no matching section gives null.
                                    if (docType.SectionId.HasValue)
                                    {
                                        docType.Section = sects.Where(x => x.Id == docType.SectionId.Value).FirstOrDefault();
                                    }
                                }
                            }
                        }
                    }
                }catch
                {
                    // Any exception, including one thrown while linking sections, discards the
                    // types already fetched.
                    Clear();
                }
            }


            if (collection == null){
                Clear();
            }
            return collection;
        }

        public static void RefreshCache()
        {
            Clear();
        }

    }
}
