namespace PrilaDex.FK.Api.Interfaces.Events
{
    /// <summary>
    /// Published when stored exchange rates were added, changed or deleted.
    /// </summary>
    public class CurrencyRateModifiedEvent
    {
    }
}
