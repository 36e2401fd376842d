/*
 * Tests how the optional registration-data choices are stored per exchange mode and applied.
 * PpkHost supplies the settings service, repositories and Sql rows. Two tests check storing and
 * reloading through SetOptionalDataToSettings, GetOptionalDataFromSettings and
 * OptionalDataService. Two tests check that GetRegistrationData blanks deselected fields, once
 * with the host's own data source and once with API mode switched on and a plug-in chosen.
 * ChosenPlugin, Plugin and Connection build that plug-in, and PpkDocumentTests reuses them to send
 * through a rejecting connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.API;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.PPK
{
    public class PpkSettingsTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with an empty settings
        /// repository.
        /// </summary>
        private readonly PpkHost host = new PpkHost();

        [Fact]
        public void OptionalDataChoiceIsKeptPerExchangeModeInOneRowEach()
        {
            // Phone is deselected.
            var items = new List<IOptionalDataItem> { new OptionalDataItem(OptionalDataItemsEnum.Phone) { Selected = false } };

            host.SettingsService.SetOptionalDataToSettings(true, items);
            // Saving the same mode twice updates the existing row rather than adding a second one.
            host.SettingsService.SetOptionalDataToSettings(true, items);

            var read = host.SettingsService.GetOptionalDataFromSettings(true).Single();
            Assert.Equal(OptionalDataItemsEnum.Phone, read.EnumType);
            Assert.False(read.Selected);
            // Nothing was saved for the other mode, so reading it gives null, not an empty list.
            Assert.Null(host.SettingsService.GetOptionalDataFromSettings(false));
            Assert.Single(((PpkSettingRepository)host.Get<IPpkSettingRepository>()).Rows);
        }

        [Fact]
        public void SavedItemWhoseAvailabilityChangedTakesThePredefinedFlags()
        {
            // Sex is saved as disabled and unselected, and Email as unselected.
            host.SettingsService.SetOptionalDataToSettings(false, new List<IOptionalDataItem>
            {
                new OptionalDataItem(OptionalDataItemsEnum.Sex) { Selected = false, Enabled = false },
                new OptionalDataItem(OptionalDataItemsEnum.Email) { Selected = false },
            });

            var items = new OptionalDataService(host.ApiPlugins, host.Settings, host.SettingsService).LoadOptionalDataitems();

            var sex = items.Single(x => x.EnumType == OptionalDataItemsEnum.Sex);
            // On load, Sex comes back enabled and selected, taken from its predefined flags
            // instead of the saved ones. Email keeps its saved deselection.
            Assert.True(sex.Enabled);
            Assert.True(sex.Selected);
            Assert.False(items.Single(x => x.EnumType == OptionalDataItemsEnum.Email).Selected);
        }

        [Fact]
        public void DeselectedOptionalFieldsAreSentBlank()
        {
            // Saved for the mode passed as false.
            host.SettingsService.SetOptionalDataToSettings(false, new List<IOptionalDataItem>
            {
                new OptionalDataItem(OptionalDataItemsEnum.Email) { Selected = false },
                new OptionalDataItem(OptionalDataItemsEnum.Phone) { Selected = true },
            });
            host.Sql.Register("[KD].[kd_PPK_GetEmployeesForIdsRegistration]",
                new PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.REJESTRACJA { KONTAKT_EMAIL = "a@b.pl", KONTAKT_TEL = "500600700" });

            // The row registered below comes back with the deselected email blanked and the
            // selected phone kept.
            var row = host.ActualData().GetRegistrationData(new List<int> { 7 }).Single();

            Assert.Equal(string.Empty, row.KONTAKT_EMAIL);
            Assert.Equal("500600700", row.KONTAKT_TEL);
        }

        /// <summary>
        /// API mode as the PPK settings save it (PPK_Enabled), with the plug-in chosen.
        /// </summary>
        [Fact]
        public void InApiModeTheChoiceSavedForApiModeIsSent()
        {
            // Sets PPK_Enabled to ProviderAPI, the value the PPK settings save for API mode.
            host.Settings.PutValue(0, SettingsType.PPK_Enabled, (int)PPKProviderType.ProviderAPI);
            // This time the choice is saved under the mode passed as true.
            host.SettingsService.SetOptionalDataToSettings(true, new List<IOptionalDataItem>
            {
                new OptionalDataItem(OptionalDataItemsEnum.Email) { Selected = false },
                new OptionalDataItem(OptionalDataItemsEnum.Phone) { Selected = true },
            });
            host.Sql.Register("[KD].[kd_PPK_GetEmployeesForIdsRegistration]",
                new PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.REJESTRACJA { KONTAKT_EMAIL = "a@b.pl", KONTAKT_TEL = "500600700" });
            // Built directly with a ChosenPlugin, so a plug-in is selected while API mode is on.
            var data = new ActualDataFromSQL(host.Sql, host.Get<ILoginService>(), new ChosenPlugin(host.Container), host.Settings, host.SettingsService);

            var row = data.GetRegistrationData(new List<int> { 7 }).Single();

            // The choice saved for the API mode is the one applied: email blank, phone kept.
            Assert.Equal(string.Empty, row.KONTAKT_EMAIL);
            Assert.Equal("500600700", row.KONTAKT_TEL);
        }

        internal class ChosenPlugin : ApiPluginService
        {
            /// <summary>
            /// Selects a Plugin over the given connection, or over a plain Connection when none is
            /// passed.
            /// </summary>
            public ChosenPlugin(IUnityContainer container, APIService connection = null) : base(container)
            {
                SelectedPlugin = new Plugin(connection ?? new Connection());
            }
        }

        private class Plugin : PPKApiPlugin
        {
            public Plugin(APIService connection)
            {
                // The plug-in exposes the given connection as its ApiService.
                ApiService = connection;
            }
        }

        /// <summary>
        /// An institution's connection offering every optional item (the base list); it sends nothing.
        /// </summary>
        internal class Connection : APIService
        {
            public Connection() : base(null, null)
            {
            }

            /// <summary>
            /// The client id comes from TestPpkPlugin.Id, and the name is a fixed string.
            /// </summary>
            public override Guid APIClientId => new Guid(TestPpkPlugin.Id);
            public override string APIClientName => "Instytucja testowa";
            /// <summary>
            /// Every operation throws NotSupportedException, so a test that unexpectedly reaches
            /// the institution fails. RejectingConnection overrides SendContributions to give a
            /// specific answer.
            /// </summary>
            public override string SendContributions(ContributionsList contributions) => throw new NotSupportedException();
            public override EmployeeIDs RegisterEmployee(EmployeeRegistrationData registrationData) => throw new NotSupportedException();
            public override EmployeeIDs FindEmployee(EmployeeFindData employeeFind) => throw new NotSupportedException();
            public override string RegisterContributionCorection(IEnumerable<Correction> correcions) => throw new NotSupportedException();
            public override void SendDeclarations(Declaration declaration) => throw new NotSupportedException();
            public override string GetPPKIds(EmployeeFindData employeeFind) => throw new NotSupportedException();
            public override IEnumerable<Transaction> GetRefundFromCorrection(DateTime dateFrom, DateTime dateTo) => throw new NotSupportedException();
            public override IEnumerable<Transaction> GetRefund(DateTime dateFrom, DateTime dateTo) => throw new NotSupportedException();
            public override IEnumerable<Transaction> GetPaymentAfter60(DateTime dateFrom, DateTime dateTo) => throw new NotSupportedException();
            public override void ChangeEmployeeData(ChangedEmployeeData newEmployeeData) => throw new NotSupportedException();
            public override bool GetStatus(EmployeeFindData employee) => throw new NotSupportedException();
        }
    }
}
