using PrilaDex.LockService.Interfaces.DTO;

namespace PrilaDex.LockService.Interfaces
{
    /// <summary>
    /// The shell's locks that keep two users from running the same job at once.
    /// </summary>
    public interface ILockService
    {
        /// <summary>
        /// Takes the lock; false when its limit of holders is reached.
        /// </summary>
        bool Lock(LockWithLimit lockWithLimit);

        bool Release(LockWithLimit lockWithLimit);
    }
}
