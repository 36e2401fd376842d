namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// The state of a request in a list reply.
    /// </summary>
    public interface IDataAll
    {
    }
}
