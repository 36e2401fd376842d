namespace PrilaDex.LockService.Interfaces
{
    /// <summary>
    /// The shell's locks that keep two users from running the same job at once.
    /// </summary>
    public interface ILockService
    {
    }
}
