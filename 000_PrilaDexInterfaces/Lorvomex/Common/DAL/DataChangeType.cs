namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// The kind of change a post to the shared context announces.
    /// </summary>
    public enum DataChangeType
    {
        CHANGE,
        INSERT,
        UPDATE,
        DELETE
    }
}
