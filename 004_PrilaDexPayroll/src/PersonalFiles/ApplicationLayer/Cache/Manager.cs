/*
 * Empties the document status, document type, localization and section caches, so each one reloads
 * on its next use.
 */
namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Cache
{
    public static class Manager
    {
        public static void Refresh()
        {
            DocumentStatusCache.RefreshCache();
            DocumentTypesCache.RefreshCache();
            LocalizationsCache.RefreshCache();
            SectionsCache.RefreshCache();
        }
    }
}
