/*
 * Keeps a process-wide list of localizations from ILocalizationManager, loaded again whenever it
 * is null or empty. Get turns a failed or null load into an empty list, so callers never receive
 * null. GetDefaultLocalization prefers the entry named "w firmie", compared in lower case. It
 * falls back to the first entry, or to a new empty Localization when the list is empty. Clear and
 * RefreshCache empty the list so the next call loads it again.
 */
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
    public static class LocalizationsCache
    {
        private static List<Localization> collection ;

        public static void AddOrRefresh(List<Localization> localizations)
        {
            collection = localizations;
        }

        public static void Clear()
        {
           collection = new List<Localization>(); 
        }
        private static void getFromApi(IUnityContainer container)
        {
            try
            {
                // A null result from the manager is kept as null here; Get and
                // GetDefaultLocalization each handle it afterwards.
                collection = container.Resolve<ILocalizationManager>().GetAllLocalizations();
            }
            catch
            {
                Clear();
            }
        }
        /// <summary>
        /// Zwraca właściwość statyczną albo pobiera z bazy i zwraca
        /// </summary>
        public static List<Localization> Get(IUnityContainer container)
        {
            if (collection == null || collection.Count == 0)
            {
                getFromApi(container);
            }

            if (collection == null)
            {
                Clear();
            }
            return collection;
        }

        /// <summary>
        /// Example: names "Archiwum" and "W FIRMIE" return the second, because names are
        /// lower-cased before the comparison. Names "Archiwum" and "Biuro" return "Archiwum".
        /// </summary>
        public static Localization GetDefaultLocalization(IUnityContainer container)
        {
            if (collection == null || collection.Count == 0)
            {
                getFromApi(container);
            }
            // A null list from the manager is not replaced here and yields a blank default.
            if (collection != null && collection.Count > 0)
            {
                //ustawiamy w pierwszej kolejności "W firmie" a jeżeli jej nie będzie to bierzemy pierwszą z brzegu.
                var l = collection.Find(x => x.Name.ToLower() == "w firmie");
                if (l == null)
                {
                    return collection[0];
                }
                else
                {
                    return l;
                }
            }
            else
            {
                // Returns a new instance rather than null, so callers can read its properties
                // without a null check.
                return new Localization();
            }
        }

        public static void RefreshCache()
        {
            Clear();
        }
    }
}
