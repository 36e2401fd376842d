/*
 * Keeps one observable element collection per DictionaryName and serves it to wizard view models
 * as ordered, filtered or extended views. Save replaces a dictionary with a copy of the given
 * elements and sets dictsChanged, and Read rebuilds a KipDictionary from what is stored. The
 * GetDict overloads all start from the name lookup, which returns the stored collection itself or,
 * for an unknown name, a new empty one that is not kept.
 */
using PrilaDex.Common.Styles.Generic.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public abstract class BaseVmAsDictStorage : BaseWizardVM, IKipDictionaryStorage
    {
        readonly Dictionary<DictionaryName, ObservableCollection<DictionaryElement>> dictionaries = new Dictionary<DictionaryName, ObservableCollection<DictionaryElement>>();
        protected bool dictsChanged = false;

        protected BaseVmAsDictStorage(ISageMessageBoxService sageMessageBoxService) : base(sageMessageBoxService)
        {
        }

        public void Save(KipDictionary dict)
        {
            // The ObservableCollection constructor copies the elements, so later changes to
            // dict.Elements do not reach the stored collection; saving the same name again
            // replaces it.
            dictionaries[dict.Name] = new ObservableCollection<DictionaryElement>(dict.Elements);
            dictsChanged = true;
        }

        public KipDictionary Read(DictionaryName name)
        {
            // Returns null for an unknown name; a known name yields a new KipDictionary holding
            // the stored elements.
            if (!dictionaries.ContainsKey(name))
            {
                return null;
            }
            return new KipDictionary(name).AddOrUpdateRange(dictionaries[name]);
        }

        protected internal ObservableCollection<DictionaryElement> GetDict(DictionaryName name)
        {
            if (!dictionaries.ContainsKey(name))
            {
                return new ObservableCollection<DictionaryElement>();
            }

            return dictionaries[name];
        }

        protected internal ObservableCollection<DictionaryElement> GetDict<T>(DictionaryName name, Func<DictionaryElement, T> orderBy)
        {
            // Returns a new collection, so adding to the result does not change the stored
            // dictionary.
            return GetDict(name).OrderBy(orderBy).ToObservableCollection();
        }

        protected internal ObservableCollection<DictionaryElement> GetDict(DictionaryName name, params string[] allowedAttribute)
        {
            // Attribute matching ignores case, so an allowed "ABC" keeps an element whose
            // Attribute is "abc".
            return GetDict(name).Where(x => allowedAttribute.Select(y => y.ToLower()).Contains(x.Attribute.ToLower())).ToObservableCollection();
        }

        protected internal ObservableCollection<DictionaryElement> GetDict(DictionaryName name, DictionaryElement withAdditionalElement)
        {
            // For a known name this is the stored collection, so the extra element is added to the
            // dictionary itself and later calls see it; for an unknown name it goes into a
            // throwaway collection.
            var dict = GetDict(name);
            if (!dict.Any(x => x.Value == withAdditionalElement.Value))
            {
                dict.Add(withAdditionalElement);
            }

            return dict;
        }

        protected internal ObservableCollection<DictionaryElement> GetDict(int dictId)
        {
            if (dictId != 0)
            {
                // A dictionary is found by the DictId of its first element; an empty collection
                // maps to -1, so it matches only a dictId of -1.
                var dict = dictionaries.Values.FirstOrDefault(x => (x.FirstOrDefault()?.DictId ?? -1) == dictId);
                return dict != null ? dict : new ObservableCollection<DictionaryElement>();
            }
            else
            {
                return new ObservableCollection<DictionaryElement>();
            }
        }
    }
}
