namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// Who a configuration entry is shared by: the whole application (every database) or the
    /// current database (global to its users).
    /// </summary>
    public enum ConfigEntryScope
    {
        WholeApplication,
        Global
    }
}
