// Stands in for the database table of PPK settings (IPpkSettingRepository): rows kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace Stubs.Host
{
    public class PpkSettingRepository : IPpkSettingRepository
    {
        public List<IPpkSetting> Rows { get; } = new List<IPpkSetting>();

        public IPpkSetting ReadPpkSetting(SettingType type, Guid guidId)
        {
            return Rows.FirstOrDefault(x => x.Type == type && x.GuidId == guidId);
        }

        public void SavePpkSetting(IPpkSetting setting)
        {
            if (!Rows.Contains(setting))
            {
                Rows.Add(setting);
            }
        }
    }
}
