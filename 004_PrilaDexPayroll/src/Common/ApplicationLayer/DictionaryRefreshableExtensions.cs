using System;
using Lorvomex.Common.StructTree.Struct;

namespace PrilaDex.Payroll.Common.ApplicationLayer
{
    public static class DictionaryRefreshableExtensions
    {
        /// <summary>
        /// Refreshes the named dictionary whose main guid has the number id; an id of no named
        /// dictionary refreshes nothing.
        /// </summary>
        public static void RefreshDictionaryById(this IDictionaryRefreshable refreshable, int dictId)
        {
            foreach (var pair in KipDictionaryDbStorage.NameToGuid)
            {
                if (Guid.TryParse(pair.Value.MainId, out Guid guid) && FDicts.GetDictionaryIdFromGuid(guid, out int id) != null && id == dictId)
                {
                    refreshable.RefreshDictionary(pair.Key);
                }
            }
        }
    }
}
