using System.Resources;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.Resources.SQLQuery
{
    /// <summary>
    /// Query texts for a payer database on SQL Server, by name (SQLQuery.resx).
    /// </summary>
    public static class SQLQuery
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager(typeof(SQLQuery).FullName, typeof(SQLQuery).Assembly);

        /// <summary>
        /// The names of the server's user databases.
        /// </summary>
        public static string ShowDatabaseList => ResourceManager.GetString("ShowDatabaseList");
    }
}
