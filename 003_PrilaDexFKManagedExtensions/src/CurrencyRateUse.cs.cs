/*
 * Empty class that carries no data and runs no code.
 */
namespace PrilaDex.FK.ManagedExtensions
{
    public class CurrencyRateUse
    {
        public CurrencyRateUse()
        {
        }
    }
}
