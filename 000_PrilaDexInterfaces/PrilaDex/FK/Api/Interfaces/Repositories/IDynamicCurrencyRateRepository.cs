using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Stored exchange rates as a query the list views run on the server.
    /// </summary>
    public interface IDynamicCurrencyRateRepository
    {
        IQueryable<CurrencyRate> GetCurrencyRatesQueryable(WorkingContext workingContext);
    }
}
