namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// Tells whether a database is being upgraded (modules then do not connect to their services).
    /// </summary>
    public static class DatabaseUpgradingScope
    {
        public static bool Upgrading { get; set; }
    }
}
