using System.ComponentModel;

namespace PrilaDex.FK.ManagedExtensions.Enums
{
    /// <summary>
    /// Enum określający typ tabeli notowań dostępnych w NBP
    /// </summary>
    public enum CurrencyRateTableType
    {
        /// <summary>
        /// Each Description holds the NBP table letter, which is the {table} segment used in the
        /// API path.
        /// </summary>
        [Description("A")]
        A = 0,
        [Description("B")]
        B = 1,
        [Description("C")]
        C = 2
    }
}
