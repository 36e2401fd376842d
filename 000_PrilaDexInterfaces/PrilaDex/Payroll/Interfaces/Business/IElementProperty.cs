using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The description of an HR element.
    /// </summary>
    public interface IElementProperty
    {
        string name { get; }

        ElementValueTypeEnum ElementValueType { get; }

        ElementTypeEnum ElementType { get; }
    }
}
