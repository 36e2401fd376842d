/*
 * Keeps a process-wide list of sections, fetched through the section client of IConnectionManager
 * and loaded lazily when null or empty. A null or unsuccessful response leaves the previous list
 * in place, while an exception resets it to empty. The Get without an id never returns null. The
 * Get that takes an id returns null for an unknown id but a new empty Section when the list is
 * empty. DocumentTypesCache reads this list to link sections to document types.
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
    public class SectionsCache
    {
        private static List<Section> collection ;

        public static void AddOrRefresh(List<Section> sections)
        {
            collection = sections;
        }

        public static void Clear()
        {
           collection = new List<Section>();
        }

        private static void getFromApi(IUnityContainer container)
        {
            try
            {
                var connectionManager = container.Resolve<IConnectionManager>();
                if (connectionManager != null)
                {
                    var cli = connectionManager.GetSectionClient(true);
                    if (cli != null)
                    {
                        var msg = cli.GetAllSections();
                        // Only a successful message replaces the list; otherwise an earlier null
                        // or empty list stays as it was.
                        if (msg != null && msg.Success)
                        {
                            collection = msg.Data;
                        }
                    }
                }

            }
            catch
            {
                Clear();
            }
        }
        /// <summary>
        /// Zwraca cały słownik sekcji
        /// </summary>
        public static List<Section> Get(IUnityContainer container)
            {
                if (collection == null || collection.Count == 0){
                     getFromApi(container);
                }
                
                if (collection == null){
                    Clear();
                }
                return collection;
            }
       
        /// <summary>
        /// Example: with sections 1 and 2 cached, id 3 returns null, but if the list is still empty
        /// after loading, a new Section is returned.
        /// </summary>
        public static Section Get(IUnityContainer container, long id)
        {
            if (collection == null || collection.Count == 0){
                getFromApi(container);
            }
            if (collection != null && collection.Count > 0)
            {
                return collection.Where(x => x.Id.Equals(id)).FirstOrDefault();
            }
            else
            {
                return new Section();
            }
        }

        public static void RefreshCache()
        {
            Clear();
        }
    }
}
