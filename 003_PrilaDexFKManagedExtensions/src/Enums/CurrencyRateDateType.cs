using System.ComponentModel;

namespace PrilaDex.FK.ManagedExtensions.Enums
{
    /// <summary>
    /// GTPL-2089 Enum określający rodzaj daty posortowania notowań walutowych
    /// </summary>
    public enum CurrencyRateDateType
    {
        /// <summary>
        /// Description texts are the Polish labels shown in the UI: publication date and listing
        /// date.
        /// </summary>
        [Description("Publikacji")]
        PublicationDate = 0,
        [Description("Notowania")]
        ListingDate = 1
    }
}
