/*
 * One id and double value pair of a per-employee report result.
 */
namespace PrilaDex.Payroll.GUS.Interfaces
{
    public interface ITabResult
    {
        int Id { get; set; }

        double Value { get; set; }
    }
}
