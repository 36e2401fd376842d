using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Enums;

namespace PrilaDex.Payroll.DAL
{
    /// <summary>
    /// Queries on a SQL Server database, and helpers for the parameters of the payroll stored
    /// procedures. The connection opens at the first query and stays open, so the temporary
    /// tables it makes are seen by the later queries.
    /// </summary>
    public class StoredProcedureManager : IDbConnectionService
    {
        private readonly SqlConnection connection;

        public StoredProcedureManager(string connectionString)
        {
            connection = new SqlConnection(connectionString);
        }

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

        public List<T> ExecuteQuery<T>(string query, params DbParameter[] parameters) where T : new()
        {
            return DbQueryReader.Read<T>(connection, query, parameters);
        }

        public List<string> ExecuteQueryWithListStringResult(string query)
        {
            return DbQueryReader.ReadStrings(connection, query);
        }

        /// <summary>
        /// Makes the temporary table #tableName of one int column (ID_k in the dbo.TmpIntCode
        /// layout, ID otherwise) unless it exists; an existing one is dropped first when asked.
        /// </summary>
        public void CreateTempIntTable(string tableName, TempTableMode mode, bool dropIfExists)
        {
            var name = "[#" + tableName + "]";
            if (dropIfExists || mode == TempTableMode.IfExistsDrop)
            {
                DbQueryReader.Execute(connection, "IF OBJECT_ID('tempdb..#" + tableName + "') IS NOT NULL DROP TABLE " + name);
            }
            DbQueryReader.Execute(connection, "IF OBJECT_ID('tempdb..#" + tableName + "') IS NULL CREATE TABLE " + name + " (" + IdColumn(mode) + " int NOT NULL)");
        }

        /// <summary>
        /// Replaces the rows of the temporary table #tableName with the ids.
        /// </summary>
        public void FillTempTable(string tableName, List<int> ids, TempTableMode mode)
        {
            var name = "[#" + tableName + "]";
            DbQueryReader.Execute(connection, "DELETE FROM " + name);
            // One statement takes at most 1000 rows.
            for (int i = 0; i < ids.Count; i += 1000)
            {
                var parameters = ids.Skip(i).Take(1000).Select((id, n) => new SqlParameter("@id" + n, id)).ToArray();
                var values = string.Join(", ", parameters.Select(p => "(" + p.ParameterName + ")"));
                DbQueryReader.Execute(connection, "INSERT INTO " + name + " (" + IdColumn(mode) + ") VALUES " + values, parameters);
            }
        }

        private static string IdColumn(TempTableMode mode)
        {
            return mode == TempTableMode.ID_k_dbo_TmpIntCode ? "ID_k" : "ID";
        }
    }
}
