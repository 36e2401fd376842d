// Stands in for the shell's settings store (ISettingsService): settings kept in memory by level
// and key.
using System.Collections.Generic;
using System.IO;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Enums;

namespace Stubs.Host
{
    public class SettingsService : ISettingsService
    {
        private readonly Dictionary<string, byte[]> settings = new Dictionary<string, byte[]>();

        public bool IsExist(SettingsLevel level, string key)
        {
            return settings.ContainsKey(level + "/" + key);
        }

        public void SaveSettings(SettingsLevel level, string key, Stream stream)
        {
            var copy = new MemoryStream();
            stream.Position = 0;
            stream.CopyTo(copy);
            settings[level + "/" + key] = copy.ToArray();
        }

        public void ReadSettings(SettingsLevel level, string key, out MemoryStream stream)
        {
            stream = settings.TryGetValue(level + "/" + key, out var data) ? new MemoryStream(data) : null;
        }
    }
}
