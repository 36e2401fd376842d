using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Stored exchange rates and the import settings.
    /// </summary>
    public interface ICurrencyRateRepository
    {
        List<CurrencyRate> GetByIds(IEnumerable<int> ids);

        /// <summary>
        /// Adds the rates with no id and updates the others.
        /// </summary>
        void Save(IEnumerable<CurrencyRate> currencyRates);

        void Delete(IEnumerable<int> ids);

        void Delete(IEnumerable<CurrencyRate> currencyRates);

        CurrencyRatesSettings GetSettings();

        void SaveSettings(CurrencyRatesSettings settings);
    }
}
