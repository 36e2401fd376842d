using System;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel.ViewModels;
using PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums;
using PrilaDex.Payroll.Common.ViewLayer.ImportExcel.Services;
using PrilaDex.Payroll.Interfaces.Business;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.ImportExcel
{
    public class ImportExcelServiceTests
    {
        [Fact]
        public void LogEntryGoesToTheOperationLogUnderTheImportCode()
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            var service = new ImportExcelService(container);

            service.SaveLog(7, OperationLogEnum.Edition, "Stawka;Kolumna Stawka");

            var entry = Assert.Single(((LogOperacjiMgr)container.Resolve<ILogOperacjiMgr>()).Entries);
            Assert.Equal((1011, 7, (int)OperationLogEnum.Edition, "Stawka;Kolumna Stawka"), entry);
        }

        [Fact]
        public void CopyOfAProfileIsChangedWithoutTouchingTheOriginal()
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            var repository = container.Resolve<IImportExcelRepository>();
            var original = new Profile { Name = "Stawki", Type = ProfileTypeEnum.Employee };
            original.Arrangements.Add(new Arrangement { ColumnNameFromFile = "Stawka", HRElementParentId = 100 });
            repository.SaveProfile(original);
            var settings = new ImportDataFromExcelSettingViewModel(container.Resolve<IShellNavigator>(), new ImportExcelService(container), repository);
            settings.Profile = settings.Profiles.Single();

            settings.CopyProfileCommand.Execute(null);
            var copy = (Profile)settings.Profiles.Last();
            copy.Arrangements[0].ColumnNameFromFile = "Stawka godzinowa";
            repository.SaveProfile(copy);

            Assert.Equal(new[] { "Stawki", "Kopia Stawki" }, repository.LoadProfiles().Select(p => p.Name));
            Assert.Equal("Stawka", ((Profile)repository.ReloadProfile(original.Id)).Arrangements.Single().ColumnNameFromFile);
        }

        /// <summary>
        /// The editor's view model made as its controls make it (they are WPF, and Save names the
        /// WPF message box: neither loads under Mono); CanSave is what lets Save run.
        /// </summary>
        [Fact]
        public void ProfileEditorPutsTheTypedNameOnTheProfileAndRefusesAnEmptyOne()
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            var profile = new Profile { Name = "Stawki", Type = ProfileTypeEnum.Employee };
            EventHandler close = (s, e) => { };
            var editor = ViewModelSource.Create(() => new EditCreateProfileViewModel(container.Resolve<IImportExcelRepository>(), profile, close));

            Assert.Equal("Stawki", editor.ProfileName);
            editor.ProfileName = "";
            Assert.False(editor.CanSave());
            editor.ProfileName = "Stawki 2026";
            Assert.True(editor.CanSave());
            Assert.Equal("Stawki 2026", profile.Name);
        }
    }
}
