/*
 * Whether an element has a value definition or has none.
 */
namespace PrilaDex.Payroll.Interfaces.Business.Enums
{
    public enum ElementTypeEnum
    {
        ValueDefinition,
        ValueNotDefinition,
    }
}
