using System;
using System.IO;
using DevExpress.Mvvm.POCO;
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
    }
}
