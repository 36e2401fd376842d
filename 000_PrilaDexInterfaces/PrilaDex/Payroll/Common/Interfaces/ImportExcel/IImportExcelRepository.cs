using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel
{
    /// <summary>
    /// Stores the import profiles (templates) and their column arrangements.
    /// </summary>
    public interface IImportExcelRepository
    {
        List<IProfile> LoadProfiles();

        IProfile ReloadProfile(int id);

        bool SaveProfile(IProfile profile);

        bool DeleteProfile(int id);

        void CopyProfile(IProfile source, ref IProfile target);
    }
}
