using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Raporty.ViewModels
{
    /// <summary>
    /// The parameters of a report as its dialog edits them: their values by name, and the
    /// dictionaries their lookups list, reread when the dictionary editor changed one.
    /// </summary>
    public class RaportViewModelBase : IDictionaryRefreshable
    {
        private readonly IKipDictionaryStorage dictionaryStorage;
        private readonly Dictionary<DictionaryName, KipDictionary> dictionaries = new Dictionary<DictionaryName, KipDictionary>();

        public RaportViewModelBase(IKipDictionaryStorage dictionaryStorage)
        {
            this.dictionaryStorage = dictionaryStorage;
        }

        /// <summary>
        /// Parameter values by setting name.
        /// </summary>
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Read once, then kept until it is refreshed.
        /// </summary>
        public KipDictionary GetDictionary(DictionaryName name)
        {
            if (!dictionaries.TryGetValue(name, out KipDictionary dict))
            {
                dict = dictionaries[name] = dictionaryStorage.Read(name);
            }

            return dict;
        }

        /// <summary>
        /// Only a dictionary already read is read again.
        /// </summary>
        public void RefreshDictionary(DictionaryName name)
        {
            if (dictionaries.ContainsKey(name))
            {
                dictionaries[name] = dictionaryStorage.Read(name);
            }
        }
    }
}
