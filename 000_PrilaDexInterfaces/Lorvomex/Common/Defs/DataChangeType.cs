namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// How a stored record changed.
    /// </summary>
    public enum DataChangeType
    {
        Added,
        Modified,
        Deleted,
    }
}
