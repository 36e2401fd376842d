namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// One action of an event instance; AuxData1 holds the template id for template actions.
    /// </summary>
    public interface IEventAction
    {
        int IdDefAkcja { get; }

        int AuxData1 { get; }
    }
}
