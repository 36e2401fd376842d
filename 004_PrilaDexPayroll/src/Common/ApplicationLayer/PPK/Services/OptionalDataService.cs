/*
 * Produces the PPK optional-data list, choosing API or XML mode from a stored setting value. In
 * API mode the predefined items come from the API plugin service, otherwise from every enum value.
 * Saved items for the same mode are then read from the PPK settings service and reconciled with
 * the predefined ones. When nothing is saved, the predefined list is returned as it is.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.BusinessLayer.PPK.Entities;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using PrilaDex.Payroll.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services
{
    public class OptionalDataService
    {
        protected IPpkSettingsService settingsService;
        protected ApiPluginService apiPluginService;
        protected ISettingsSafe settingsSafe;

        public OptionalDataService(ApiPluginService apiPluginService, ISettingsSafe settingsSafe, IPpkSettingsService settingsService)
        {
            this.settingsService = settingsService;
            this.apiPluginService = apiPluginService;
            this.settingsSafe = settingsSafe;
        }

        /// <summary>
        /// Zwraca listę dostępnych opcjonalnych danych
        /// </summary>
        protected List<IOptionalDataItem> GetOptionalDataItems()
        {
            var resultList = new List<IOptionalDataItem>();
            foreach (OptionalDataItemsEnum item in Enum.GetValues(typeof(OptionalDataItemsEnum)))
            {
                resultList.Add(new OptionalDataItem(item));
            }
            return resultList;
        }

        /// <summary>
        /// Zwraca listę danych opcjonalnych odczytane z ustawień
        /// </summary>
        public List<IOptionalDataItem> LoadOptionalDataitems()
        {
            List<IOptionalDataItem> predefItems = null;
            // Only a stored value of 2 selects API mode, and any other value selects XML mode; the
            // same flag also picks which saved list is read.
            var isApi = settingsSafe.GetValue(0, SettingsType.PPK_WarunekPracyNaUmowieZlecenie, 1) == 2;
            var settingsItems = settingsService.GetOptionalDataFromSettings(isApi);
            if (isApi)
            {
                predefItems = apiPluginService.GetOptionalDataItems();
            }
            else
            {
                predefItems = GetOptionalDataItems();
            }
            if (settingsItems != null)
            {
                // Only saved items whose type exists in the predefined list with a different
                // Enabled flag are touched. For those, Enabled and Selected are copied from the
                // predefined item, so the saved selection is reset whenever availability changes.
                // Saved items absent from the predefined list stay as saved, and predefined items
                // that were never saved are not added.
                foreach (var item in settingsItems.Where(x => predefItems.Exists(y => y.EnumType.Equals(x.EnumType) && !y.Enabled.Equals(x.Enabled))).ToList())
                {
                    var updateItem = predefItems.Where(x => x.EnumType.Equals(item.EnumType)).FirstOrDefault();
                    if (updateItem != null)
                    {
                        item.Enabled = updateItem.Enabled;
                        item.Selected = updateItem.Selected;
                    }
                }
            }
            else
            {
                // With nothing saved, the predefined list itself is returned, so a caller changing
                // it changes the list it came from.
                settingsItems = predefItems;
            }
            return settingsItems;
        }

    }
}
