using Microsoft.Practices.Unity;
using PersonalFilesApi.Client;
using PersonalFilesApi.Client.Interfaces;
using PersonalFilesApi.BusinessModel;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using s = PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles.ViewModels.PersonalFilesManageResource;
using PersonalFilesApi.BusinessModel.Message;
using System.Collections.Generic;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Cache
{
    /// <summary>
    /// Process-wide cache of document statuses, shared by every caller and never locked.
    /// </summary>
    public static class DocumentStatusCache
    {
        private static List<DocumentStatus> collection;

        public static void AddOrRefresh(List<DocumentStatus> documentStatus)
        {
           // Stores the caller's list by reference, so later changes to that list show through the
           // cache.
           collection = documentStatus;
        }

        public static void Clear()
        {
           collection = new List<DocumentStatus>();
        }

        /// <summary>
        /// A failed remote call leaves an empty list rather than an exception, so the next Get
        /// tries the service again.
        /// </summary>
        private static void getFromApi(IUnityContainer container)
        {
            try
            {
                collection = container.Resolve<IDocumentStatusManager>().GetAllDocumentStatus();
            }
            catch
            {
                Clear();
            }
        }

        /// <summary>
        /// Zwraca właściwość statyczną albo pobiera z bazy i zwraca
        /// </summary>
        public static List<DocumentStatus> Get(IUnityContainer container)
        {
            // An empty list counts as not loaded, so a service that really has no statuses is
            // asked again on every call.
            if (collection == null || collection.Count == 0)
            {
                getFromApi(container);
            }

            // The manager may return null; callers then get an empty list, never null.
            if (collection == null)
            {
                Clear();
            }
            return collection;
        }

        public static DocumentStatus GetDefaultDocumentStatus(IUnityContainer container)
        {
            if (collection == null || collection.Count == 0)
            {
                getFromApi(container);
            }
            // As in Get, a null result from the manager becomes an empty list.
            if (collection == null)
            {
                Clear();
            }
            if (collection.Count > 0)
            {
                //ustawiamy w pierwszej kolejności "Aktualny" a jeżeli go nie będzie to bierzemy pierwszy z brzegu.
                var dt = collection.Find(x => x.Name.ToLower() == "aktualny");
                if (dt == null)
                {
                    // With no status named "aktualny" (compared case-insensitively), the first in
                    // service order is the default.
                    return collection[0];
                }
                else
                {
                    return dt;
                }
            }
            else
            {
                return null;
            }
        }

        public static long GetDefaultDocumentStatusId(IUnityContainer container)
        {
            var status = GetDefaultDocumentStatus(container);
            // With no status at all the id is 0, as for the blank default localization.
            return status?.Id ?? 0;
        }

        /// <summary>
        /// Refresh only empties the list; reloading happens lazily on the next Get.
        /// </summary>
        public static void RefreshCache()
        {
            Clear();
        }
    }
}
