using System;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// PPK settings stored in the database, one row per type and id.
    /// </summary>
    public interface IPpkSettingRepository
    {
        IPpkSetting ReadPpkSetting(SettingType type, Guid guidId);

        void SavePpkSetting(IPpkSetting setting);
    }
}
