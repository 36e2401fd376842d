using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using PrilaDex.Payroll.Interfaces.Enums;

namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// Database access the shell hands in: runs a stored procedure and maps its result rows onto T.
    /// </summary>
    public interface IStoredProcedureManager
    {
        List<T> RunProcedure<T>(string procedureName, params SqlParameter[] parameters);

        List<T> RunProcedure<T>(string procedureName, SqlParameter[] parameters, CancellationToken token);

        /// <summary>
        /// Fills the temporary table tempTableName with ids before the procedure runs.
        /// </summary>
        List<T> RunProcedure<T>(string procedureName, SqlParameter[] parameters, string tempTableName, int[] ids, TempTableMode mode, bool dropAfter);

        List<T> RunProcedure<T>(string procedureName, SqlParameter[] parameters, string tempTableName, List<int> ids, TempTableMode mode, bool dropAfter);

        /// <summary>
        /// Runs a procedure that returns no rows.
        /// </summary>
        /// <summary>
        /// Runs the procedure with the GUIDs passed as the table parameter tableName.
        /// </summary>
        List<T> RunProcedure<T>(string procedureName, SqlParameter[] parameters, string tableName, List<System.Guid> guids);

        void RunProcedure(string procedureName, params SqlParameter[] parameters);

        T RunProcedureWithSingleResult<T>(string procedureName, params SqlParameter[] parameters);

        T RunProcedureWithSingleResult<T>(string procedureName, SqlParameter[] parameters, CancellationToken token);

        /// <summary>
        /// Runs a query text and maps its result rows onto T.
        /// </summary>
        List<T> ExecuteQuery<T>(string query, params SqlParameter[] parameters);

        T ExecuteQueryWithSingleResult<T>(string query, params SqlParameter[] parameters);

        /// <summary>
        /// A table-valued parameter of the ids.
        /// </summary>
        SqlParameter CreateIntTableParameter(string name, IEnumerable<int> ids);
    }
}
