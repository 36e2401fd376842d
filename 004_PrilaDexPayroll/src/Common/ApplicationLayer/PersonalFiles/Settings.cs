/*
 * Keeps per-user personal-files settings between runs through ApplicationSettingsBase: the last
 * save folder, the import browser's start folder and the document grid layout. Each setting
 * defaults to an empty string, and changes persist only when Save is called.
 */
using System.Configuration;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles
{
    /// <summary>
    /// The user's personal-files settings: folders last used and the document list layout.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access from several threads is serialized; all
        /// callers share this one instance through Default.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SaveFilesPath
        {
            // The indexer key must match the property name, because ApplicationSettingsBase looks
            // the setting up by that name.
            get { return (string)this["SaveFilesPath"]; }
            set { this["SaveFilesPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ImportFilesInitialDirectory
        {
            get { return (string)this["ImportFilesInitialDirectory"]; }
            set { this["ImportFilesInitialDirectory"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DocumentListGridLayout
        {
            get { return (string)this["DocumentListGridLayout"]; }
            set { this["DocumentListGridLayout"] = value; }
        }
    }
}
