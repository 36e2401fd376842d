/*
 * An empty interface with nothing to implement beyond the type.
 */
namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel
{
    public interface IDictElem
    {
    }
}
