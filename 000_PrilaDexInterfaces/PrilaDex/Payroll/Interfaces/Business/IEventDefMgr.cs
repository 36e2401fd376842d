namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native manager of event definitions.
    /// </summary>
    public interface IEventDefMgr
    {
        IEventDef GetEventById(long eventDefId);

        /// <summary>
        /// Ids of the event definitions that start a transaction (contract).
        /// </summary>
        System.Collections.Generic.List<int> GetEventDefStartTransaction();

        /// <summary>
        /// The absence definitions of a category of the absence category dictionary.
        /// </summary>
        System.Collections.Generic.List<EventDefAbsenceSetting> GetAbsenceSettingForCategory(int categoryId);
    }
}
