namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ConfigurationAndConstants
{
    /// <summary>
    /// Represents one HR structure data.
    /// </summary>
    public class HrStructureDate
    {
        /// <summary>
        /// Gets or sets name of HR structure [e.g. 'Wydział', 'Dział'].
        /// </summary>
        public string HrRowName { get; set; }

        /// <summary>
        /// Gets or sets definition id of HR structure row.
        /// </summary>
        public int HrRowDefId { get; set; }

        /// <summary>
        /// Gets or sets name of next level.
        /// </summary>
        public string HrRowItemName { get; set; }

        /// <summary>
        /// Gets or sets definition id of next level row.
        /// </summary>
        public int HrRowItemDefId { get; set; }
    }
}
