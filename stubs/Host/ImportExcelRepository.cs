// Stands in for the store of the Excel import profiles (IImportExcelRepository): it keeps the
// profiles in memory and numbers new ones; like the database it keeps and hands out copies of the
// stored fields (the profile's and its arrangements').
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;

namespace Stubs.Host
{
    public class ImportExcelRepository : IImportExcelRepository
    {
        private readonly Dictionary<int, IProfile> profiles = new Dictionary<int, IProfile>();

        public List<IProfile> LoadProfiles()
        {
            return profiles.Values.Select(Copy).ToList();
        }

        public IProfile ReloadProfile(int id)
        {
            return profiles.TryGetValue(id, out var profile) ? Copy(profile) : null;
        }

        public bool SaveProfile(IProfile profile)
        {
            if (profile.Id <= 0)
            {
                profile.Id = profiles.Count == 0 ? 1 : profiles.Keys.Max() + 1;
            }

            profiles[profile.Id] = Copy(profile);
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
                target = Copy(source);
                target.Id = 0;
                return;
            }

            CopySettings(source, (Profile)target);
        }

        private static IProfile Copy(IProfile source)
        {
            var profile = new Profile { Id = source.Id };
            CopySettings(source, profile);
            return profile;
        }

        /// <summary>
        /// Everything of the profile but its id; the arrangements as new objects.
        /// </summary>
        private static void CopySettings(IProfile source, Profile target)
        {
            var profile = (Profile)source;
            target.Name = profile.Name;
            target.Type = profile.Type;
            target.Description = profile.Description;
            target.ImportDateFromFile = profile.ImportDateFromFile;
            target.ColumnDataFrom = profile.ColumnDataFrom;
            target.ColumnDataTo = profile.ColumnDataTo;
            target.GenerateSettlements = profile.GenerateSettlements;
            target.PerformEvents = profile.PerformEvents;
            target.ColumnTypeOfContract = profile.ColumnTypeOfContract;
            target.ColumnPayment = profile.ColumnPayment;
            target.Arrangements = new ObservableCollection<Arrangement>(profile.Arrangements.Select(a => new Arrangement
            {
                Id = a.Id,
                ProfileId = a.ProfileId,
                ColumnNameFromFile = a.ColumnNameFromFile,
                Type = a.Type,
                HRElementParentId = a.HRElementParentId,
                HRElementChildId = a.HRElementChildId,
                CanIdentyfity = a.CanIdentyfity,
                PatternId = a.PatternId,
            }));
        }
    }
}
