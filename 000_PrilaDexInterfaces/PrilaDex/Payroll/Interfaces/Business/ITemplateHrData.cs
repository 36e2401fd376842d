namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The HR data a template sets (component and attribute) and the event it goes with.
    /// </summary>
    public interface ITemplateHrData
    {
        int HrComponentId { get; }

        int HrAtributeId { get; }

        int EventDefId { get; }
    }
}
