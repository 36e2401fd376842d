/*
 * Declares an interface without members, setting no contract on implementers.
 */
namespace PrilaDex.Payroll.Common.Interfaces.Raporty.MapRap
{
    public interface IReportsDocumentType
    {
    }
}
