// Stands in for the shell's database access (IStoredProcedureManager): no database is reached;
// a procedure or query answers with the rows the test or run registered for its name or text,
// and every call is kept.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Enums;

namespace Stubs.Host
{
    public class StoredProcedureManager : IStoredProcedureManager
    {
        /// <summary>
        /// Result rows by procedure name or query text.
        /// </summary>
        public Dictionary<string, List<object>> Rows { get; } = new Dictionary<string, List<object>>();

        /// <summary>
        /// Calls in order: procedure name or query text, parameters.
        /// </summary>
        public List<Tuple<string, SqlParameter[]>> Calls { get; } = new List<Tuple<string, SqlParameter[]>>();

        public void Register(string procedureName, params object[] rows)
        {
            Rows[procedureName] = rows.ToList();
        }

        public List<T> RunProcedure<T>(string procedureName, params SqlParameter[] parameters)
        {
            Calls.Add(Tuple.Create(procedureName, parameters));
            return Rows.TryGetValue(procedureName, out var rows) ? rows.Cast<T>().ToList() : new List<T>();
        }

        public List<T> RunProcedure<T>(string procedureName, SqlParameter[] parameters, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            return RunProcedure<T>(procedureName, parameters);
        }

        public List<T> RunProcedure<T>(string procedureName, SqlParameter[] parameters, string tempTableName, int[] ids, TempTableMode mode, bool dropAfter)
        {
            return RunProcedure<T>(procedureName, parameters);
        }

        public List<T> RunProcedure<T>(string procedureName, SqlParameter[] parameters, string tempTableName, List<int> ids, TempTableMode mode, bool dropAfter)
        {
            return RunProcedure<T>(procedureName, parameters, tempTableName, ids.ToArray(), mode, dropAfter);
        }

        /// <summary>
        /// The GUIDs are kept as a parameter named tableName after the others.
        /// </summary>
        public List<T> RunProcedure<T>(string procedureName, SqlParameter[] parameters, string tableName, List<Guid> guids)
        {
            var table = new DataTable();
            table.Columns.Add("Guid", typeof(Guid));
            guids?.ForEach(guid => table.Rows.Add(guid));
            var all = (parameters ?? new SqlParameter[0]).Concat(new[] { new SqlParameter(tableName, SqlDbType.Structured) { Value = table } }).ToArray();
            return RunProcedure<T>(procedureName, all);
        }

        public void RunProcedure(string procedureName, params SqlParameter[] parameters)
        {
            Calls.Add(Tuple.Create(procedureName, parameters));
        }

        public T RunProcedureWithSingleResult<T>(string procedureName, params SqlParameter[] parameters)
        {
            return RunProcedure<T>(procedureName, parameters).FirstOrDefault();
        }

        public T RunProcedureWithSingleResult<T>(string procedureName, SqlParameter[] parameters, CancellationToken token)
        {
            return RunProcedure<T>(procedureName, parameters, token).FirstOrDefault();
        }

        public List<T> ExecuteQuery<T>(string query, params SqlParameter[] parameters)
        {
            return RunProcedure<T>(query, parameters);
        }

        public T ExecuteQueryWithSingleResult<T>(string query, params SqlParameter[] parameters)
        {
            return RunProcedure<T>(query, parameters).FirstOrDefault();
        }

        public SqlParameter CreateIntTableParameter(string name, IEnumerable<int> ids)
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            foreach (var id in ids ?? Enumerable.Empty<int>())
            {
                table.Rows.Add(id);
            }

            return new SqlParameter(name, SqlDbType.Structured) { Value = table };
        }
    }
}
