namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// An absence event made from a sick leave certificate.
    /// </summary>
    public interface IEventAbsence
    {
        bool Valid { get; }
    }
}
