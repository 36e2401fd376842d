// Stands in for the payer program's database (IDbConnectionService over Access or SQL Server):
// no database is reached; a query answers with copies of the rows the test or run put in for the
// table it reads (its first FROM) and the row type it asks for; a null or empty query fails as
// on a database. Every query is kept with its parameters.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using PrilaDex.Payroll.DAL;

namespace Stubs.Host
{
    public class PayerDatabase : IDbConnectionService
    {
        private readonly Dictionary<Tuple<string, Type>, List<object>> rows = new Dictionary<Tuple<string, Type>, List<object>>();

        /// <summary>
        /// Queries in order: the text and the parameters.
        /// </summary>
        public List<Tuple<string, DbParameter[]>> Queries { get; } = new List<Tuple<string, DbParameter[]>>();

        /// <summary>
        /// The names of the databases (sys.databases).
        /// </summary>
        public List<string> Names { get; } = new List<string>();

        /// <summary>
        /// Rows of the table, as a query reading it into the row type gets them.
        /// </summary>
        public void Add<T>(string table, params T[] newRows)
        {
            var key = Tuple.Create(table.ToLowerInvariant(), typeof(T));
            if (!rows.ContainsKey(key))
            {
                rows[key] = new List<object>();
            }
            rows[key].AddRange(newRows.Cast<object>());
        }

        public List<T> ExecuteQuery<T>(string query, params DbParameter[] parameters) where T : new()
        {
            Queries.Add(Tuple.Create(query, parameters));
            return rows.TryGetValue(Tuple.Create(TableOf(query), typeof(T)), out var found) ? found.Select(r => RowCopy.Copy((T)r)).ToList() : new List<T>();
        }

        public List<string> ExecuteQueryWithListStringResult(string query)
        {
            Queries.Add(Tuple.Create(query, new DbParameter[0]));
            return TableOf(query) == "sys.databases" ? Names.ToList() : new List<string>();
        }

        private static string TableOf(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                throw new InvalidOperationException("ExecuteReader: CommandText property has not been initialized");
            }
            var from = Regex.Match(query, @"\bFROM\s+\[?([\w.#]+)", RegexOptions.IgnoreCase);
            return from.Success ? from.Groups[1].Value.ToLowerInvariant() : null;
        }
    }
}
