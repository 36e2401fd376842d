using System.Configuration;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK
{
    /// <summary>
    /// User settings of the PPK views (grid layouts), kept between runs.
    /// </summary>
    public sealed class PPKSettings : ApplicationSettingsBase
    {
        public static PPKSettings Default { get; } = (PPKSettings)Synchronized(new PPKSettings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string PPKGenerateHistoricPaymentsGridLayout
        {
            get { return (string)this[nameof(PPKGenerateHistoricPaymentsGridLayout)]; }
            set { this[nameof(PPKGenerateHistoricPaymentsGridLayout)] = value; }
        }
    }
}
