// Stands in for the store of the Excel import profiles (IImportExcelRepository): it keeps the
// profiles in memory and numbers new ones.
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;

namespace Stubs.Host
{
    public class ImportExcelRepository : IImportExcelRepository
    {
        private readonly Dictionary<int, IProfile> profiles = new Dictionary<int, IProfile>();

        public List<IProfile> LoadProfiles()
        {
            return profiles.Values.ToList();
        }

        public IProfile ReloadProfile(int id)
        {
            return profiles.TryGetValue(id, out var profile) ? profile : null;
        }

        public bool SaveProfile(IProfile profile)
        {
            if (profile.Id <= 0)
            {
                profile.Id = profiles.Count == 0 ? 1 : profiles.Keys.Max() + 1;
            }

            profiles[profile.Id] = profile;
            return true;
        }

        public bool DeleteProfile(int id)
        {
            return profiles.Remove(id);
        }

        /// <summary>
        /// Copies the settings of the source into the target, or into a new unsaved copy when
        /// there is no target; the target keeps its own id.
        /// </summary>
        public void CopyProfile(IProfile source, ref IProfile target)
        {
            if (target == null)
            {
                target = (IProfile)typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(source, null);
                target.Id = 0;
                return;
            }

            target.Name = source.Name;
            target.Type = source.Type;
            target.ImportDateFromFile = source.ImportDateFromFile;
            target.ColumnDataFrom = source.ColumnDataFrom;
            target.ColumnDataTo = source.ColumnDataTo;
        }
    }
}
