namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// Tells whether a database is being migrated (modules then do not connect to their services).
    /// </summary>
    public static class DatabaseMigratingScope
    {
        public static bool Migrating { get; set; }
    }
}
