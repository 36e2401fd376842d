namespace Lorvomex.Common.Users
{
    /// <summary>
    /// How a user record changed.
    /// </summary>
    public enum DataChangeType
    {
        Added,
        Modified,
        Deleted,
    }
}
