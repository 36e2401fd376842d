namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native manager of event definitions.
    /// </summary>
    public interface IEventDefMgr
    {
        IEventDef GetEventById(long eventDefId);
    }
}
