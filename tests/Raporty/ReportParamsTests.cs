/*
 * Drives the report-parameters view model as the report UI opens it, against host services in a
 * Unity container, and reads what the report viewer writes to disk. Start registers the services,
 * points the viewer at a fresh temporary folder and logs user 7 on. Open builds the view model
 * through DevExpress ViewModelSource. WrittenReport parses the single JSON file the viewer
 * produced and deletes its folder. Tests seed the reports repository, call UserControlLoaded to
 * load stored values, change values and call CloseWindow to confirm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Mvvm.POCO;
using Newtonsoft.Json.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.Raporty.ViewModels;
using PrilaDex.Payroll.Common.BusinessLayer.Raporty.Entities;
using PrilaDex.Payroll.Common.Interfaces.Raporty;
using PrilaDex.Payroll.Common.Interfaces.Raporty.MapRap;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Reports;
using PrilaDex.Reports.Interfaces;
using PrilaDex.Reports.ReportManager;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.Raporty
{
    public class ReportParamsTests
    {
        /// <summary>
        /// The payroll's services with user 7 logged on and the viewer writing to a folder of its own.
        /// </summary>
        private static IUnityContainer Start()
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            ((ReportViewer)container.Resolve<IReportViewer>()).OutputDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            ((LoginService)container.Resolve<ILoginService>()).LogOn(new User { Id = 7 });
            return container;
        }

        /// <summary>
        /// The view model made as ReportsUIService makes it (the view is WPF).
        /// </summary>
        private static RaportControlViewModel Open(IUnityContainer container, long idRaportu, ParametersReport parameters)
        {
            // ViewModelSource.Create builds the DevExpress POCO view model. The fixed date, the
            // layouts folder name and Print mode pass straight through, and the last argument is a
            // fresh ReportParams.
            return ViewModelSource.Create(() => new RaportControlViewModel(container.Resolve<IReportViewer>(), idRaportu, "layouts", new DateTime(2024, 3, 1),
                parameters, EnumRepxActions.Print, container.Resolve<IEmployeeMgr>(), container.Resolve<IRaportyRepository>(), container,
                container.Resolve<IMapRapRepository>(), null, new ReportParams()));
        }

        /// <summary>
        /// The one report the viewer wrote; its folder is removed.
        /// </summary>
        private static JObject WrittenReport(IUnityContainer container)
        {
            var viewer = (ReportViewer)container.Resolve<IReportViewer>();
            // Single throws if the viewer wrote no file or more than one, so each test can confirm
            // only once per container.
            var report = JObject.Parse(File.ReadAllText(viewer.Files.Single()));
            // The folder is deleted recursively after reading so temporary output does not pile up
            // between runs.
            Directory.Delete(viewer.OutputDirectory, true);
            return report;
        }

        /// <summary>
        /// The dialog is captioned with the stored report's name and offers the values the user
        /// last gave the report.
        /// </summary>
        [Fact]
        public void DialogOffersTheUsersLastValues()
        {
            var container = Start();
            var repository = (RaportyRepository)container.Resolve<IRaportyRepository>();
            // The caption comes from repository entry 9881; the name ECP passed in
            // ParametersReport does not win, as the first assert shows.
            repository.Raports[9881] = new RaportyEntity { ID = 9881, Name = "Ewidencja czasu pracy" };
            repository.Settings.Add(new RaportyUserSettingsEntity { RaportId = 9881, UserId = 7, SettingName = "Dyzur", Value = "True", LastUsed = true });
            // A setting of user 8 is stored as well, yet only user 7's Dyzur is offered, because
            // Start logged on user 7.
            repository.Settings.Add(new RaportyUserSettingsEntity { RaportId = 9881, UserId = 8, SettingName = "Inny", Value = "True", LastUsed = true });

            var viewModel = Open(container, 9881, new ParametersReport { m_strRaportName = "ECP" });
            // Calling UserControlLoaded is what reads the stored values into baseViewModel.Values.
            viewModel.UserControlLoaded(null);

            Assert.Equal("Ewidencja czasu pracy", viewModel.RaportName);
            Assert.Equal(new[] { "Dyzur" }, viewModel.baseViewModel.Values.Keys);
        }

        /// <summary>
        /// The confirmation hands the report to the viewer and keeps the values the next dialog
        /// offers.
        /// </summary>
        [Fact]
        public void ConfirmedReportReachesTheViewerWithTheChosenValues()
        {
            var container = Start();
            var repository = (RaportyRepository)container.Resolve<IRaportyRepository>();
            repository.Raports[9881] = new RaportyEntity { ID = 9881, Name = "Ewidencja czasu pracy", Shortcut = "ECP" };
            repository.Settings.Add(new RaportyUserSettingsEntity { RaportId = 9881, UserId = 7, SettingName = "Dyzur", Value = "True", LastUsed = true });
            // A factory, so a second view model can be opened later with the same parameters to
            // see what the dialog offers after confirming.
            Func<RaportControlViewModel> open = () => Open(container, 9881, new ParametersReport { m_arrEmployeeIDs = new List<int> { 3 } });
            var viewModel = open();
            viewModel.UserControlLoaded(null);
            // Adds a value next to the loaded Dyzur, so the written Data and the next dialog must
            // both hold the two keys, Dyzur first.
            viewModel.baseViewModel.Values["RodzajRoczna"] = "True";

            viewModel.CloseWindow();

            var report = WrittenReport(container);
            // The expected layout ECP.repx is the stored Shortcut ECP with .repx appended; this
            // test gives no ReportPath.
            Assert.Equal("ECP.repx", (string)report["Layout"]);
            Assert.Equal((int)EnumRepxActions.Print, (int)report["Mode"]);
            // The employee IDs from ParametersReport reach the written report as a JSON array.
            Assert.Equal(new[] { 3 }, report["EmployeeIds"].Select(x => (int)x));
            Assert.Equal(new[] { "Dyzur", "RodzajRoczna" }, ((JObject)report["Data"]).Properties().Select(x => x.Name));
            Assert.True(viewModel.DialogResult);
            var next = open();
            next.UserControlLoaded(null);
            // The next dialog offers both keys, which shows that confirming stored RodzajRoczna
            // for user 7 as well.
            Assert.Equal(new[] { "Dyzur", "RodzajRoczna" }, next.baseViewModel.Values.Keys);
        }

        [Fact]
        public void ReportWithoutAStoredEntryRunsWithTheCallersLayout()
        {
            var container = Start();
            // Id 9874 has no repository entry, so the layout is expected to come from the caller's
            // ReportPath.
            var viewModel = Open(container, 9874, new ParametersReport { m_strRaportName = "Regulamin", ReportPath = "Regulamin.repx" });
            // UserControlLoaded is not called here, and a value set directly still reaches Data.
            viewModel.baseViewModel.Values["Dyzur"] = "True";

            viewModel.CloseWindow();

            var report = WrittenReport(container);
            Assert.Equal("Regulamin.repx", (string)report["Layout"]);
            Assert.Equal("True", (string)report["Data"]["Dyzur"]);
            // Even without a stored entry, confirming saves the user's values under report 9874
            // and user 7.
            Assert.Equal("Dyzur", container.Resolve<IRaportyRepository>().GetUserSettings(9874, 7).Single().SettingName);
        }
    }
}
