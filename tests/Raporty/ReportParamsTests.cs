using System;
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
        /// The dialog offers the values the user last gave the report; running it keeps them and
        /// hands them with the stored layout to the report viewer.
        /// </summary>
        [Fact]
        public void ReportRunsWithTheUsersLastValuesAndItsStoredLayout()
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            var viewer = (ReportViewer)container.Resolve<IReportViewer>();
            viewer.OutputDirectory = dir;
            ((LoginService)container.Resolve<ILoginService>()).LogOn(new User { Id = 7 });
            var repository = (RaportyRepository)container.Resolve<IRaportyRepository>();
            repository.Raports[9881] = new RaportyEntity { ID = 9881, Name = "Ewidencja czasu pracy", Shortcut = "ECP", RepxFile = new byte[] { 1, 2, 3 } };
            repository.Settings.Add(new RaportyUserSettingsEntity { RaportId = 9881, UserId = 7, SettingName = "Dyzur", Value = "True", LastUsed = true });
            var parmetrs = new ParametersReport { m_strRaportName = "ECP" };

            var viewModel = ViewModelSource.Create(() => new RaportControlViewModel(viewer, 9881, dir, new DateTime(2024, 3, 1), parmetrs, EnumRepxActions.Print,
                container.Resolve<IEmployeeMgr>(), repository, container, container.Resolve<IMapRapRepository>(), null, new ReportParams()));
            viewModel.UserControlLoaded(null);
            viewModel.baseViewModel.Values["RodzajRoczna"] = "True";
            viewModel.Run();

            Assert.Equal("Ewidencja czasu pracy", viewModel.RaportName);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dir, "ECP.repx")));
            var report = JObject.Parse(File.ReadAllText(viewer.Files.Single()));
            Assert.Equal(1, (int)report["Mode"]);
            Assert.Equal("True", (string)report["Data"]["Dyzur"]);
            Assert.Equal(new[] { "Dyzur", "RodzajRoczna" }, repository.GetUserSettings(9881, 7).Where(x => x.LastUsed).Select(x => x.SettingName).OrderBy(x => x));
            Directory.Delete(dir, true);
        }
    }
}
