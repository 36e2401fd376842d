namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// An event definition (kind of absence).
    /// </summary>
    public interface IEventDef
    {
        string Nazwa { get; }
    }
}
