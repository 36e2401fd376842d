/*
 * Saves a whole dictionary and reads one back by its DictionaryName.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer
{
    public interface IKipDictionaryStorage
    {
        void Save(KipDictionary dict);
        KipDictionary Read(DictionaryName name);
    }
}
