/*
 * Reads the FK currency list, either all at once or as a query built for a given working context.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The FK currency list.
    /// </summary>
    public interface ICurrencyRepository
    {
        IEnumerable<Currency> GetAll();

        IQueryable<Currency> GetQueryable(WorkingContext workingContext);
    }
}
