namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// A row of the e-ZLA import tree: an employee or one of his certificates.
    /// </summary>
    public interface IEzlaDisplayInfo
    {
        string Name { get; }

        string Surname { get; }
    }
}
