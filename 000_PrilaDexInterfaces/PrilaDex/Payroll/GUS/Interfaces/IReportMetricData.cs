/*
 * Marker interface for report content passed to the statement builders; no members.
 */
namespace PrilaDex.Payroll.GUS.Interfaces
{
    public interface IReportMetricData
    {
    }
}
