using System.Collections.Generic;
using System.Data.Common;

namespace PrilaDex.Payroll.DAL
{
    /// <summary>
    /// Queries on one database connection; result columns fill the properties of the same name.
    /// </summary>
    public interface IDbConnectionService
    {
        List<T> ExecuteQuery<T>(string query, params DbParameter[] parameters) where T : new();

        List<string> ExecuteQueryWithListStringResult(string query);
    }
}
