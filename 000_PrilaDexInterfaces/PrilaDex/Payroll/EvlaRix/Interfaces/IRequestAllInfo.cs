/*
 * Request part of a list reply: its data entries and the list's meta block.
 */
namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface IRequestAllInfo
    {
        IDataAll[] Data { get; }

        IMetaAll Meta { get; }
    }
}
