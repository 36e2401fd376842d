/*
 * Keeps an in-memory copy of each dictionary read through another IKipDictionaryStorage, keyed by
 * dictionary name. A name is fetched from the wrapped storage only on its first Read. Save writes
 * to the wrapped storage only when the dictionary differs from the cached copy, then replaces that
 * copy. ClearCache, for all names or for one, makes the next Read of a name go back to the wrapped
 * storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public class KipDictionaryCachedStorage : IKipDictionaryCachedStorage, IKipDictionaryStorage
    {
        private Dictionary<DictionaryName, KipDictionary> cachedDicts = new Dictionary<DictionaryName, KipDictionary>();
        private IKipDictionaryStorage storage;
        public KipDictionaryCachedStorage(IKipDictionaryStorage storage)
        {
            this.storage = storage;
            ClearCache();
        }

        public void ClearCache()
        {
            cachedDicts = new Dictionary<DictionaryName, KipDictionary>();
        }

        public void ClearCache(DictionaryName name)
        {
            if (cachedDicts.ContainsKey(name))
            {
                cachedDicts.Remove(name);
            }
        }

        public KipDictionary Read(DictionaryName name)
        {
            if (!cachedDicts.ContainsKey(name))
            {
                // Whatever the wrapped storage returns is kept as is, so later Reads of this name
                // return that same instance without calling the storage again.
                cachedDicts[name] = storage.Read(name);
            }

            return cachedDicts[name];
        }

        public void Save(KipDictionary dictionary)
        {
            // A write happens when the name has no cached entry, when the element counts differ,
            // or when any pair at the same position differs. The check is positional, so the same
            // elements in another order count as a change.
            if (!cachedDicts.ContainsKey(dictionary.Name) 
                || cachedDicts[dictionary.Name].Elements.Count() != dictionary.Elements.Count()
                || cachedDicts[dictionary.Name].Elements.Zip(dictionary.Elements, (x, y) => !AreSame(x, y)).Any())
            {
                storage.Save(dictionary);
                // The caller's instance becomes the cached one, so later Reads return that object.
                cachedDicts[dictionary.Name] = dictionary;
            }
        }

        private bool AreSame(DictionaryElement elem1, DictionaryElement elem2)
            => elem1.Attribute == elem2.Attribute 
            && elem1.DictId == elem2.DictId 
            && elem1.DictName == elem2.DictName 
            && elem1.ValueId == elem2.ValueId
            && elem1.Value == elem2.Value;
    }
}
