using System.Configuration;

namespace PrilaDex.Administration.ApplicationLayer.Properties
{
    /// <summary>
    /// Settings of the database administration, read from the program's configuration.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Name of the program's own SQL Server instance.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string SageServer
        {
            get { return (string)this["SageServer"]; }
        }
    }
}
