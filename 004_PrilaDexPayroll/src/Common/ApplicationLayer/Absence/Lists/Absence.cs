/*
 * Per-user settings, through ApplicationSettingsBase, holding the absence list's two saved grid
 * layouts. Both default to empty.
 */
using System.Configuration;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists
{
    /// <summary>
    /// User settings of the absence list: the saved layouts of its grids.
    /// </summary>
    public sealed class Absence : ApplicationSettingsBase
    {
        /// <summary>
        /// One shared synchronized instance, read and saved by the balance sheet view model.
        /// </summary>
        public static Absence Default { get; } = (Absence)Synchronized(new Absence());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string AbsenceDataGridLayout
        {
            // Values are keyed by the property's name, so renaming a property loses layouts that
            // were already saved.
            get { return (string)this[nameof(AbsenceDataGridLayout)]; }
            set { this[nameof(AbsenceDataGridLayout)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string BalanceSheetGridLayout
        {
            get { return (string)this[nameof(BalanceSheetGridLayout)]; }
            set { this[nameof(BalanceSheetGridLayout)] = value; }
        }
    }
}
