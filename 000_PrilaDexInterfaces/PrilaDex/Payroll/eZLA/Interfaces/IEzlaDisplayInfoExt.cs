/*
 * A tree row's names, plus an int state that selects its icon.
 */
namespace PrilaDex.Payroll.eZLA.Interfaces
{
    public interface IEzlaDisplayInfoExt : IEzlaDisplayInfo
    {
        int IconState { get; }
    }
}
