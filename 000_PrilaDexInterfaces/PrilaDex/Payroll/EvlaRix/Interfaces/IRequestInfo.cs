/*
 * Request part of a single-request reply: its data entries and meta block.
 */
namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface IRequestInfo
    {
        IData[] Data { get; }

        IMeta Meta { get; }
    }
}
