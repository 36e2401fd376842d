/*
 * Declares only GetEventById, taking an event definition id and returning its IEventDef.
 */
namespace PrilaDex.Payroll.Interfaces.Business
{
    public interface IEventDefMgrUnsafe
    {
        IEventDef GetEventById(long eventDefId);
    }
}
