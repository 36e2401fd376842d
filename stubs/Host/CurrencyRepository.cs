// Stands in for the FK currency list (ICurrencyRepository): the currencies the test or run adds.
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace Stubs.Host
{
    public class CurrencyRepository : ICurrencyRepository
    {
        public List<Currency> Currencies { get; } = new List<Currency>();

        public IEnumerable<Currency> GetAll()
        {
            return Currencies.ToList();
        }

        public IQueryable<Currency> GetQueryable(WorkingContext workingContext)
        {
            return Currencies.AsQueryable();
        }
    }
}
