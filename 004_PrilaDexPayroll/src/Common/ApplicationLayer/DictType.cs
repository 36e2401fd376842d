/*
 * Enumerates five dictionary kinds; KipDict comes first, so it has the value 0 and is the default.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer
{
    public enum DictType
    {
        KipDict,
        TemplateClass,
        Templates,
        TaxOffices,
        Volatile
    }
}
