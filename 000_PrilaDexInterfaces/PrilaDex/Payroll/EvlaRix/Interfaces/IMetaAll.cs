namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// Meta block of a list reply.
    /// </summary>
    public interface IMetaAll
    {
    }
}
