namespace PrilaDex.FK.ManagedExtensions
{
    /// <summary>
    /// GTPL-1304 Enum Typu feltu walutowego
    /// </summary>
    public enum CurrencyRateType
    {
        /// <summary>
        /// Brak
        /// </summary>
        None = 0,

        /// <summary>
        /// Buying and Selling apply to table C, while Average applies to tables A and B.
        /// </summary>
        Buying = 1,

        Selling = 2,

        Average = 3
    }
}
