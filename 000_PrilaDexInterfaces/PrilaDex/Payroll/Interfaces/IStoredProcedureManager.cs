using System.Collections.Generic;
using System.Data.SqlClient;

namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// Database access the shell hands in: runs a stored procedure and maps its result rows onto T.
    /// </summary>
    public interface IStoredProcedureManager
    {
        List<T> RunProcedure<T>(string procedureName, params SqlParameter[] parameters);

        T RunProcedureWithSingleResult<T>(string procedureName, params SqlParameter[] parameters);
    }
}
