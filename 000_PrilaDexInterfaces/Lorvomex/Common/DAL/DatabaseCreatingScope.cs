namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// Tells whether a database is being created (modules then do not connect to their services).
    /// </summary>
    public static class DatabaseCreatingScope
    {
        public static bool Creating { get; set; }
    }
}
