using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.PPK
{
    public class PpkSettingsTests
    {
        private readonly PpkHost host = new PpkHost();

        [Fact]
        public void OptionalDataChoiceIsKeptPerExchangeModeInOneRowEach()
        {
            var items = new List<IOptionalDataItem> { new OptionalDataItem(OptionalDataItemsEnum.Phone) { Selected = false } };

            host.SettingsService.SetOptionalDataToSettings(true, items);
            host.SettingsService.SetOptionalDataToSettings(true, items);

            var read = host.SettingsService.GetOptionalDataFromSettings(true).Single();
            Assert.Equal(OptionalDataItemsEnum.Phone, read.EnumType);
            Assert.False(read.Selected);
            Assert.Null(host.SettingsService.GetOptionalDataFromSettings(false));
            Assert.Single(((PpkSettingRepository)host.Get<IPpkSettingRepository>()).Rows);
        }

        [Fact]
        public void SavedItemWhoseAvailabilityChangedTakesThePredefinedFlags()
        {
            host.SettingsService.SetOptionalDataToSettings(false, new List<IOptionalDataItem>
            {
                new OptionalDataItem(OptionalDataItemsEnum.Sex) { Selected = false, Enabled = false },
                new OptionalDataItem(OptionalDataItemsEnum.Email) { Selected = false },
            });

            var items = new OptionalDataService(host.ApiPlugins, host.Settings, host.SettingsService).LoadOptionalDataitems();

            var sex = items.Single(x => x.EnumType == OptionalDataItemsEnum.Sex);
            Assert.True(sex.Enabled);
            Assert.True(sex.Selected);
            Assert.False(items.Single(x => x.EnumType == OptionalDataItemsEnum.Email).Selected);
        }

        [Fact]
        public void DeselectedOptionalFieldsAreSentBlank()
        {
            host.SettingsService.SetOptionalDataToSettings(false, new List<IOptionalDataItem>
            {
                new OptionalDataItem(OptionalDataItemsEnum.Email) { Selected = false },
                new OptionalDataItem(OptionalDataItemsEnum.Phone) { Selected = true },
            });
            host.Sql.Register("[KD].[kd_PPK_GetEmployeesForIdsRegistration]",
                new PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.REJESTRACJA { KONTAKT_EMAIL = "a@b.pl", KONTAKT_TEL = "500600700" });

            var row = host.ActualData().GetRegistrationData(new List<int> { 7 }).Single();

            Assert.Equal(string.Empty, row.KONTAKT_EMAIL);
            Assert.Equal("500600700", row.KONTAKT_TEL);
        }
    }
}
