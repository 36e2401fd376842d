using System.Configuration;

namespace PrilaDex.Payroll.PayerZus.ApplicationLayer.Properties
{
    /// <summary>
    /// The user's last choices in the import from the payer program.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// The SQL Server last connected to.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastServerName
        {
            get { return (string)this["LastServerName"]; }
            set { this["LastServerName"] = value; }
        }

        /// <summary>
        /// The Access database file last chosen.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastAccessDatabase
        {
            get { return (string)this["LastAccessDatabase"]; }
            set { this["LastAccessDatabase"] = value; }
        }
    }
}
