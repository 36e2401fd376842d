// Stands in for the shell's parallel database access (IStoredProcedureParallelManager): no database
// is reached; a procedure answers with the rows registered for its name in the shared
// StoredProcedureManager, or with the rows an answer function gives for the call's parameters.
// Each call gets fresh row objects, as a database reader would give, and may come from any thread.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using PrilaDex.Payroll.Interfaces;

namespace Stubs.Host
{
    public class StoredProcedureParallelManager : IStoredProcedureParallelManager
    {
        private readonly StoredProcedureManager procedures;

        public StoredProcedureParallelManager(StoredProcedureManager procedures)
        {
            this.procedures = procedures;
        }

        /// <summary>
        /// Rows by procedure name, worked out from the call's parameters; they take precedence
        /// over the rows registered in the shared manager.
        /// </summary>
        public Dictionary<string, Func<SqlParameter[], object[]>> Answers { get; } = new Dictionary<string, Func<SqlParameter[], object[]>>();

        public List<T> RunProcedure<T>(string procedureName, SqlParameter[] parameters, CancellationToken? token = null)
        {
            token?.ThrowIfCancellationRequested();
            List<object> rows;
            lock (procedures)
            {
                rows = Answers.TryGetValue(procedureName, out var answer)
                    ? answer(parameters).ToList()
                    : procedures.RunProcedure<object>(procedureName, parameters);
            }

            return rows.Select(r => (T)(r == null || r.GetType().IsValueType || r is string ? r : RowCopy.Copy(r))).ToList();
        }

        public T RunProcedureWithSingleResult<T>(string procedureName, SqlParameter[] parameters, CancellationToken? token = null)
        {
            return RunProcedure<T>(procedureName, parameters, token).FirstOrDefault();
        }
    }
}
