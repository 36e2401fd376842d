// Stands in for the shell's lock service (ILockService): locks kept in memory by resource id;
// a lock is taken while fewer than its limit of holders have it.
using System.Collections.Generic;
using PrilaDex.LockService.Interfaces;
using PrilaDex.LockService.Interfaces.DTO;

namespace Stubs.Host
{
    public class LockService : ILockService
    {
        public Dictionary<string, int> Holders { get; } = new Dictionary<string, int>();

        public bool Lock(LockWithLimit lockWithLimit)
        {
            Holders.TryGetValue(lockWithLimit.ResourceId, out var holders);
            if (holders >= lockWithLimit.Limit)
            {
                return false;
            }

            Holders[lockWithLimit.ResourceId] = holders + 1;
            return true;
        }

        public bool Release(LockWithLimit lockWithLimit)
        {
            if (!Holders.TryGetValue(lockWithLimit.ResourceId, out var holders) || holders == 0)
            {
                return false;
            }

            Holders[lockWithLimit.ResourceId] = holders - 1;
            return true;
        }
    }
}
