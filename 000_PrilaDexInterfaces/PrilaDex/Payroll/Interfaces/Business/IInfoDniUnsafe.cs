/*
 * Exposes only the Robocze count out of the day counts IInfoDni gives.
 */
namespace PrilaDex.Payroll.Interfaces.Business
{
    public interface IInfoDniUnsafe
    {
        int Robocze { get; }
    }
}
