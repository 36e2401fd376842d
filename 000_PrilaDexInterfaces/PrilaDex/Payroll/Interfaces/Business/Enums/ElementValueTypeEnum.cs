/*
 * Kind of value an element holds: a number or a date.
 */
namespace PrilaDex.Payroll.Interfaces.Business.Enums
{
    public enum ElementValueTypeEnum
    {
        Number,
        Date,
    }
}
