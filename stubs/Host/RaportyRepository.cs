// Stands in for the store of the reports and of the users' report settings (IRaportyRepository):
// it keeps in memory the reports set and copies of the settings set or saved.
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.BusinessLayer.Raporty.Entities;
using PrilaDex.Payroll.Common.Interfaces.Raporty;

namespace Stubs.Host
{
    public class RaportyRepository : IRaportyRepository
    {
        /// <summary>
        /// The reports by id.
        /// </summary>
        public Dictionary<long, IRaportyEntity> Raports { get; } = new Dictionary<long, IRaportyEntity>();

        public List<IRaportyUserSettingsEntity> Settings { get; } = new List<IRaportyUserSettingsEntity>();

        public IRaportyEntity GetRaport(long id)
        {
            return Raports.TryGetValue(id, out var raport) ? raport : null;
        }

        public List<IRaportyUserSettingsEntity> GetUserSettings(int raportId, int userId)
        {
            return Settings.Where(x => x.RaportId == raportId && x.UserId == userId).Select(Copy).ToList();
        }

        public void SaveUserSettings(int raportId, int userId, List<IRaportyUserSettingsEntity> settings)
        {
            Settings.RemoveAll(x => x.RaportId == raportId && x.UserId == userId && x.LastUsed);
            Settings.AddRange(settings.Select(Copy));
        }

        private static IRaportyUserSettingsEntity Copy(IRaportyUserSettingsEntity x)
        {
            return new RaportyUserSettingsEntity { RaportId = x.RaportId, UserId = x.UserId, SettingName = x.SettingName, Value = x.Value, LastUsed = x.LastUsed };
        }
    }
}
