using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PrilaDex.Payroll.DAL
{
    /// <summary>
    /// Helpers for the parameters of the payroll stored procedures.
    /// </summary>
    public static class StoredProcedureManager
    {
        /// <summary>
        /// The ids as a [KD].[IntTable] table-valued parameter (one id column); null ids give an
        /// empty table, a null name the name "ids".
        /// </summary>
        public static SqlParameter GetTableParameter(List<int> ids, string name = null)
        {
            var idsTable = new DataTable();
            idsTable.Columns.Add("id", typeof(int));
            ids?.ForEach(id => idsTable.Rows.Add(id));
            return new SqlParameter(name ?? "ids", idsTable)
            {
                SqlDbType = SqlDbType.Structured,
                TypeName = "[KD].[IntTable]"
            };
        }
    }
}
