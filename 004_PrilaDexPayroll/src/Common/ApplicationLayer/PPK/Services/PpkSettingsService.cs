/*
 * Stores and reads the optional-data item list as JSON in one PPK setting, with a separate setting
 * id for API mode and for XML mode.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services
{
    public class PpkSettingsService : IPpkSettingsService
    {
        /// <summary>
        /// Each id keys one mode's saved list. The read and write methods pick the same id from
        /// inApiMode, so a list saved in one mode is never read in the other.
        /// </summary>
        protected readonly Guid xmlOptionaDataSettings = new Guid("E5752B16-D714-48D4-BA8E-E17557DF48E3");
        protected readonly Guid apiOptionaDataSettings = new Guid("83B22383-7545-4487-8C18-246A65D1C07F");
        protected IPpkSettingRepository repository;

        public PpkSettingsService(IPpkSettingRepository repository)
        {
            this.repository = repository;
        }

        public List<IOptionalDataItem> GetOptionalDataFromSettings(bool inApiMode)
        {
            var optioncalDataSetting = repository.ReadPpkSetting(SettingType.OptionalData, inApiMode ? apiOptionaDataSettings : xmlOptionaDataSettings);
            // A missing setting or an empty value yields null, which callers treat as nothing
            // saved. Items are deserialized as concrete OptionalDataItem objects and then exposed
            // through the interface.
            if (!string.IsNullOrEmpty(optioncalDataSetting?.Value))
            {
                return JsonConvert.DeserializeObject<List<OptionalDataItem>>(optioncalDataSetting.Value).Cast<IOptionalDataItem>().ToList();
            }
            return null;
        }

        public void SetOptionalDataToSettings(bool inApiMode, List<IOptionalDataItem> optionaDataItemsList)
        {
            var setting = repository.ReadPpkSetting(SettingType.OptionalData, inApiMode ? apiOptionaDataSettings : xmlOptionaDataSettings);
            // An existing setting is overwritten in place; otherwise a new one is created under
            // the mode's id, so each mode keeps a single stored list.
            if (setting != null)
            {
                setting.Value = JsonConvert.SerializeObject(optionaDataItemsList);
                repository.SavePpkSetting(setting);
            }
            else
            {
                repository.SavePpkSetting(new PpkSetting()
                {
                    GuidId = inApiMode ? apiOptionaDataSettings : xmlOptionaDataSettings,
                    Type = SettingType.OptionalData,
                    Value = JsonConvert.SerializeObject(optionaDataItemsList)
                });
            }

        }
    }
}
