using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;

namespace PrilaDex.Payroll.DAL
{
    /// <summary>
    /// Queries on an Access database through ODBC; parameters are bound by position (?).
    /// The connection opens at the first query and stays open.
    /// </summary>
    public class AccessConnectionService : IDbConnectionService
    {
        private readonly OdbcConnection connection;

        public AccessConnectionService(string connectionString)
        {
            connection = new OdbcConnection(connectionString);
        }

        public List<T> ExecuteQuery<T>(string query, params DbParameter[] parameters) where T : new()
        {
            return DbQueryReader.Read<T>(connection, query, parameters);
        }

        public List<string> ExecuteQueryWithListStringResult(string query)
        {
            return DbQueryReader.ReadStrings(connection, query);
        }
    }
}
