/*
 * Tests the configuration view model for connecting the company to the HR service. It checks the
 * alias the view model proposes from the company name, the checks on the e-mail and the alias, and
 * the request the connection then sends. Each test builds the view model from the services of an
 * EvlaRixLink. Each test disposes the link at its end, which disposes the HR API server the link
 * runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces;
using Xunit;

namespace PrilaDex.Tests.EvlaRix
{
    public class EvlaRixConfigurationViewModelTests
    {
        /// <summary>
        /// The company gets the name under test and a fixed NIP.
        /// </summary>
        private static EvlaRixConfigurationViewModel Create(EvlaRixLink link, string companyName)
        {
            var company = new CompanyData { Name = companyName, Nip = "526-100-00-00" };
            return ViewModelSource.Create(() => new EvlaRixConfigurationViewModel(link.Get<IKDApplicationInfo>(), link.Get<IApplicationInfo>(),
                link.Get<ISettingsSafe>(), link.Get<IHRsysService>(), company, link.Get<IHelpOnline>()));
        }

        [Fact]
        public void ConfigurationProposesAnAliasOfPlainLettersFromTheCompanyName()
        {
            using (var link = new EvlaRixLink())
            {
                // The name starts with a digit and holds Polish letters, dots and spaces, to
                // exercise how the alias is made.
                var viewModel = Create(link, "2 Biuro Kadr Łódź Sp. z o.o.");

                // The leading digit and space are dropped and the letters are lowercased. Ł and ó
                // become l and o, and each space or dot becomes a hyphen, so "Sp. z" gives
                // "sp--z".
                Assert.Equal("biuro-kadr-lodz-sp--z-o-o-", viewModel.Alias);
                // Exactly one server is offered.
                Assert.Single(viewModel.Servers);
            }
        }

        [Fact]
        public async Task TheConnectionUsesTheServerAndAliasTheConfigurationSaves()
        {
            using (var link = new EvlaRixLink())
            {
                var service = link.Get<IHRsysService>();
                service.Initialize();
                // The instance creation call is given a null reply.
                link.Api.Reply("v1/instance/create", null);
                var viewModel = Create(link, "Biuro Kadr");

                // What OnControlLoaded and Send save and call (their bodies name WPF and WinForms types Mono cannot run).
                link.Settings.SetStringData(0, SettingsType.EvlaRixServer, viewModel.SelectedServer.Item2, true);
                link.Settings.SetStringData(0, SettingsType.HSysAlias, viewModel.Alias, true);
                await service.CreateNewInstanceAsync("kadry@firma.pl", viewModel.CompanyNip);

                // The id in the request's header starts with the alias saved above, "biuro-kadr",
                // followed by a hyphen.
                Assert.StartsWith("biuro-kadr-", (string)link.Api.Requests.Single().Item2["Header"]["requestId"]);
            }
        }

        /// <summary>
        /// ForceShowErrors set as the configuration control sets it (the control is WPF, and what
        /// Send does past the checks names WPF and WinForms types Mono cannot run).
        /// </summary>
        [Fact]
        public void SendChecksTheEMailAndTheAliasIsCheckedAsItIsTyped()
        {
            using (var link = new EvlaRixLink())
            {
                var shown = new List<bool>();
                var viewModel = Create(link, "Biuro Kadr");
                // Collects each value the view model passes to ForceShowErrors.
                viewModel.ForceShowErrors = shown.Add;

                viewModel.Send();
                Assert.Equal("Wprowadź adres e-mail.", viewModel.EmailError);
                // With no e-mail, Send stops at the check and nothing reaches the API.
                Assert.Empty(link.Api.Requests);

                viewModel.Alias = "1biuro";
                Assert.Equal("Alias musi zaczynać się od małych liter.", viewModel.AliasError);
                // ForceShowErrors was called twice with true over the Send and the alias change.
                Assert.Equal(new[] { true, true }, shown);
            }
        }

        [Fact]
        public void ProposedAliasIsCutToItsMaximumLength()
        {
            using (var link = new EvlaRixLink())
            {
                var viewModel = Create(link, "Przedsiebiorstwo Uslug Kadrowych i Placowych");

                // The hyphenated name is 44 characters long, and the alias keeps only its first
                // 32.
                Assert.Equal("przedsiebiorstwo-uslug-kadrowych", viewModel.Alias);
            }
        }
    }
}
