namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// An HR element chosen with its attribute (0 when none).
    /// </summary>
    public interface IPairElment
    {
        long id_elmentu { get; }

        long id_atrybutu { get; }
    }
}
