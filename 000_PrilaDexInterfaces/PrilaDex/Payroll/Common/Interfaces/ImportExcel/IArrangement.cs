/*
 * An arrangement adds no members to the IHrElementProfile it extends.
 */
namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel
{
    public interface IArrangement : IHrElementProfile
    {
    }
}
