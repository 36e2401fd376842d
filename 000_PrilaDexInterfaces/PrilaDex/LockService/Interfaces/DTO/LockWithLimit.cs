namespace PrilaDex.LockService.Interfaces.DTO
{
    /// <summary>
    /// A lock on a resource that at most Limit holders may take at once.
    /// </summary>
    public class LockWithLimit
    {
        public LockWithLimit(string resourceId, int limit)
        {
            ResourceId = resourceId;
            Limit = limit;
        }

        public string ResourceId { get; }

        public int Limit { get; }
    }
}
