/*
 * Display settings for one summary table column, held as plain settable properties.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable
{
    public class SummaryColDisplayConfig
    {
        public string StrColName { get; set; }

        /// <summary>
        /// This defaults to true, so double values show as money unless a column sets it to false.
        /// </summary>
        public bool IsMoneyIfDoubleValue { get; set; } = true;

        public bool IsVisibleInShortVersion { get; set; }

        public bool IsColEnabled { get; set; }

        public double InitialWidth { get; set; }
    }
}
