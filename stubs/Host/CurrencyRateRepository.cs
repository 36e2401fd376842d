// Stands in for the FK database's exchange rates (ICurrencyRateRepository and its queryable
// form): rates and settings kept in memory; a new rate gets the next id when saved. Like the FK
// data layer, it publishes CurrencyRateModifiedEvent after a save or delete.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.Events;
using PrilaDex.Common.Application;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Events;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace Stubs.Host
{
    public class CurrencyRateRepository : ICurrencyRateRepository, IDynamicCurrencyRateRepository
    {
        private int lastId;

        public List<CurrencyRate> Rates { get; } = new List<CurrencyRate>();

        public CurrencyRatesSettings Settings { get; set; } = new CurrencyRatesSettings();

        public IEventAggregator EventAggregator { get; set; }

        public List<CurrencyRate> GetByIds(IEnumerable<int> ids)
        {
            return Rates.Where(r => ids.Contains(r.Id)).ToList();
        }

        public void Save(IEnumerable<CurrencyRate> currencyRates)
        {
            foreach (var rate in currencyRates.ToList())
            {
                if (rate.Id <= 0)
                {
                    lastId = Rates.Select(r => r.Id).DefaultIfEmpty(lastId).Max();
                    rate.Id = ++lastId;
                }
                Rates.RemoveAll(r => r.Id == rate.Id);
                Rates.Add(rate);
            }
            EventAggregator?.GetEvent<CompositePresentationEvent<CurrencyRateModifiedEvent>>().Publish(new CurrencyRateModifiedEvent());
        }

        public void Delete(IEnumerable<int> ids)
        {
            var toDelete = ids.ToList();
            Rates.RemoveAll(r => toDelete.Contains(r.Id));
            EventAggregator?.GetEvent<CompositePresentationEvent<CurrencyRateModifiedEvent>>().Publish(new CurrencyRateModifiedEvent());
        }

        public void Delete(IEnumerable<CurrencyRate> currencyRates)
        {
            Delete(currencyRates.Select(r => r.Id));
        }

        public CurrencyRatesSettings GetSettings()
        {
            return Settings;
        }

        public void SaveSettings(CurrencyRatesSettings settings)
        {
            Settings = settings;
        }

        public IQueryable<CurrencyRate> GetCurrencyRatesQueryable(WorkingContext workingContext)
        {
            return Rates.ToList().AsQueryable();
        }
    }
}
