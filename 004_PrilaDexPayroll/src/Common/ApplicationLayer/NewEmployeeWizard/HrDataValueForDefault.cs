using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    /// <summary>
    /// A default dictionary value given by what it shows rather than by its ids: the element of
    /// DictName whose value is ElemValue, or (with AttrName) whose attribute is AttrValue.
    /// </summary>
    public class HrDataValueForDefault : HrDataValue
    {
        public DictionaryName DictName { get; private set; }

        public string AttrName { get; private set; }

        public string AttrValue { get; private set; }

        public string ElemValue { get; private set; }

        public static HrDataValueForDefault From(DictionaryName dictName, string elemValue)
        {
            return new HrDataValueForDefault { DictName = dictName, ElemValue = elemValue };
        }

        public static HrDataValueForDefault From(DictionaryName dictName, string attrName, string attrValue)
        {
            return new HrDataValueForDefault { DictName = dictName, AttrName = attrName, AttrValue = attrValue };
        }
    }
}
