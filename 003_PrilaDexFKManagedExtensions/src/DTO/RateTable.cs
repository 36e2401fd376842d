namespace PrilaDex.FK.ManagedExtensions.DTO
{
    /// <summary>
    /// One currency of a rate table.
    /// </summary>
    public class RateTable
    {
        public string Currency { get; set; }
        public string Code { get; set; }
    }
}
