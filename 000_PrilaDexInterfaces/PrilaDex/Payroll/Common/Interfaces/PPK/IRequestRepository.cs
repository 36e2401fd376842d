namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// Requests of an API plugin to its institution.
    /// </summary>
    public interface IRequestRepository
    {
    }
}
