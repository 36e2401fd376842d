/*
 * Lets a component be told to reload one dictionary, chosen by DictionaryName.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer
{
    public interface IDictionaryRefreshable
    {
        void RefreshDictionary(DictionaryName name);
    }
}
