// Stands in for the payer program's database (IDbConnectionService over Access or SQL Server):
// no database is reached; a query answers with the rows the test or run put in for the row
// type it asks for, and every query is kept with its parameters.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using PrilaDex.Payroll.DAL;

namespace Stubs.Host
{
    public class PayerDatabase : IDbConnectionService
    {
        private readonly Dictionary<Type, List<object>> rows = new Dictionary<Type, List<object>>();

        /// <summary>
        /// Queries in order: the text and the parameters.
        /// </summary>
        public List<Tuple<string, DbParameter[]>> Queries { get; } = new List<Tuple<string, DbParameter[]>>();

        /// <summary>
        /// The names of the databases.
        /// </summary>
        public List<string> Names { get; } = new List<string>();

        public void Add<T>(params T[] newRows)
        {
            if (!rows.ContainsKey(typeof(T)))
            {
                rows[typeof(T)] = new List<object>();
            }
            rows[typeof(T)].AddRange(newRows.Cast<object>());
        }

        public List<T> ExecuteQuery<T>(string query, params DbParameter[] parameters) where T : new()
        {
            Queries.Add(Tuple.Create(query, parameters));
            return rows.TryGetValue(typeof(T), out var found) ? found.Cast<T>().ToList() : new List<T>();
        }

        public List<string> ExecuteQueryWithListStringResult(string query)
        {
            Queries.Add(Tuple.Create(query, new DbParameter[0]));
            return Names.ToList();
        }
    }
}
