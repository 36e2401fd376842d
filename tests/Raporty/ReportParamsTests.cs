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
        /// The dialog is captioned with the stored report's name and offers the values the user
        /// last gave the report.
        /// </summary>
        [Fact]
        public void DialogOffersTheUsersLastValues()
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            ((LoginService)container.Resolve<ILoginService>()).LogOn(new User { Id = 7 });
            var repository = (RaportyRepository)container.Resolve<IRaportyRepository>();
            repository.Raports[9881] = new RaportyEntity { ID = 9881, Name = "Ewidencja czasu pracy" };
            repository.Settings.Add(new RaportyUserSettingsEntity { RaportId = 9881, UserId = 7, SettingName = "Dyzur", Value = "True", LastUsed = true });
            repository.Settings.Add(new RaportyUserSettingsEntity { RaportId = 9881, UserId = 8, SettingName = "Inny", Value = "True", LastUsed = true });

            var viewModel = ViewModelSource.Create(() => new RaportControlViewModel(container.Resolve<IReportViewer>(), 9881, Path.GetTempPath(), new DateTime(2024, 3, 1),
                new ParametersReport { m_strRaportName = "ECP" }, EnumRepxActions.Print, container.Resolve<IEmployeeMgr>(), repository, container,
                container.Resolve<IMapRapRepository>(), null, new ReportParams()));
            viewModel.UserControlLoaded(null);

            Assert.Equal("Ewidencja czasu pracy", viewModel.RaportName);
            Assert.Equal(new[] { "Dyzur" }, viewModel.baseViewModel.Values.Keys);
        }

        /// <summary>
        /// The view model made as ReportsUIService makes it (the view is WPF); the confirmation
        /// hands the report to the viewer and keeps the values the next dialog offers.
        /// </summary>
        [Fact]
        public void ConfirmedReportReachesTheViewerWithTheChosenValues()
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            var viewer = (ReportViewer)container.Resolve<IReportViewer>();
            viewer.OutputDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            ((LoginService)container.Resolve<ILoginService>()).LogOn(new User { Id = 7 });
            var repository = (RaportyRepository)container.Resolve<IRaportyRepository>();
            repository.Raports[9881] = new RaportyEntity { ID = 9881, Name = "Ewidencja czasu pracy", Shortcut = "ECP" };
            repository.Settings.Add(new RaportyUserSettingsEntity { RaportId = 9881, UserId = 7, SettingName = "Dyzur", Value = "True", LastUsed = true });
            Func<RaportControlViewModel> open = () => ViewModelSource.Create(() => new RaportControlViewModel(viewer, 9881, "layouts", new DateTime(2024, 3, 1),
                new ParametersReport { m_arrEmployeeIDs = new List<int> { 3 } }, EnumRepxActions.Print, container.Resolve<IEmployeeMgr>(), repository, container,
                container.Resolve<IMapRapRepository>(), null, new ReportParams()));
            var viewModel = open();
            viewModel.UserControlLoaded(null);
            viewModel.baseViewModel.Values["RodzajRoczna"] = "True";

            viewModel.CloseWindow();

            var report = JObject.Parse(File.ReadAllText(viewer.Files.Single()));
            Directory.Delete(viewer.OutputDirectory, true);
            Assert.Equal("ECP.repx", (string)report["Layout"]);
            Assert.Equal((int)EnumRepxActions.Print, (int)report["Mode"]);
            Assert.Equal(new[] { 3 }, report["EmployeeIds"].Select(x => (int)x));
            Assert.Equal(new[] { "Dyzur", "RodzajRoczna" }, ((JObject)report["Data"]).Properties().Select(x => x.Name));
            Assert.True(viewModel.DialogResult);
            var next = open();
            next.UserControlLoaded(null);
            Assert.Equal(new[] { "Dyzur", "RodzajRoczna" }, next.baseViewModel.Values.Keys);
        }

        [Fact]
        public void ReportWithoutAStoredEntryRunsWithTheCallersLayout()
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            var viewer = (ReportViewer)container.Resolve<IReportViewer>();
            viewer.OutputDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            ((LoginService)container.Resolve<ILoginService>()).LogOn(new User { Id = 7 });
            var repository = (RaportyRepository)container.Resolve<IRaportyRepository>();
            var viewModel = ViewModelSource.Create(() => new RaportControlViewModel(viewer, 9874, "layouts", new DateTime(2024, 3, 1),
                new ParametersReport { m_strRaportName = "Regulamin", ReportPath = "Regulamin.repx" }, EnumRepxActions.Print, container.Resolve<IEmployeeMgr>(), repository, container,
                container.Resolve<IMapRapRepository>(), null, new ReportParams()));
            viewModel.baseViewModel.Values["Dyzur"] = "True";

            viewModel.CloseWindow();

            var report = JObject.Parse(File.ReadAllText(viewer.Files.Single()));
            Directory.Delete(viewer.OutputDirectory, true);
            Assert.Equal("Regulamin.repx", (string)report["Layout"]);
            Assert.Equal("True", (string)report["Data"]["Dyzur"]);
            Assert.Equal("Dyzur", repository.GetUserSettings(9874, 7).Single().SettingName);
        }
    }
}
