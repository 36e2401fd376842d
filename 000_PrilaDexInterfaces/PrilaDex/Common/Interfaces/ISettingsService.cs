using System.IO;
using PrilaDex.Common.Interfaces.Enums;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The shell's store of settings, kept by level and key.
    /// </summary>
    public interface ISettingsService
    {
        bool IsExist(SettingsLevel level, string key);

        void SaveSettings(SettingsLevel level, string key, Stream stream);

        void ReadSettings(SettingsLevel level, string key, out MemoryStream stream);
    }
}
