using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;

namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// Database access the shell hands in for queries run side by side: each call opens its own
    /// connection and may be cancelled through the token.
    /// </summary>
    public interface IStoredProcedureParallelManager
    {
        List<T> RunProcedure<T>(string procedureName, SqlParameter[] parameters, CancellationToken? token = null);

        T RunProcedureWithSingleResult<T>(string procedureName, SqlParameter[] parameters, CancellationToken? token = null);
    }
}
