namespace Lorvomex.Common.Users
{
    /// <summary>
    /// An operation a user may be allowed to do.
    /// </summary>
    public interface IOperation
    {
        string Name { get; }
    }
}
