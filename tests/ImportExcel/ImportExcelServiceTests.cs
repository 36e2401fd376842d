/*
 * Covers the import service and the profile view models over the host stubs: the log entries the
 * service writes, copying a profile in the settings view model, and the profile editor's handling
 * of names and copied columns. The repository stub keeps profiles between SaveProfile and
 * ReloadProfile, and the tests check that an edit made through a copy or through the editor leaves
 * the stored source profile unchanged.
 */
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

            // The entry is read back from the log stub as a tuple: 1011 first, then the id passed,
            // the operation as an int and the text.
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
            // Profiles holds the one saved profile, and it becomes the profile the copy command
            // works on.
            settings.Profile = settings.Profiles.Single();

            settings.CopyProfileCommand.Execute(null);
            // The copy is appended after the original and named "Kopia " followed by the original
            // name, as the repository listing shows.
            var copy = (Profile)settings.Profiles.Last();
            copy.Arrangements[0].ColumnNameFromFile = "Stawka godzinowa";
            repository.SaveProfile(copy);

            Assert.Equal(new[] { "Stawki", "Kopia Stawki" }, repository.LoadProfiles().Select(p => p.Name));
            // Reloading the original after the copy was edited and saved shows that the edit did
            // not reach the stored original.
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
            // The close handler does nothing, because this test never saves or closes the editor.
            var editor = ViewModelSource.Create(() => new EditCreateProfileViewModel(container.Resolve<IImportExcelRepository>(), profile, close));

            Assert.Equal("Stawki", editor.ProfileName);
            // An empty name makes CanSave false; setting ProfileName writes straight through to
            // the profile object, so the last assert finds the typed name there.
            editor.ProfileName = "";
            Assert.False(editor.CanSave());
            editor.ProfileName = "Stawki 2026";
            Assert.True(editor.CanSave());
            Assert.Equal("Stawki 2026", profile.Name);
        }

        [Fact]
        public void ProfileEditorCopiesTheOtherProfilesColumnsAsItsOwn()
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            var repository = container.Resolve<IImportExcelRepository>();
            var rates = new Profile { Name = "Tylko stawki", Type = ProfileTypeEnum.Employee };
            rates.Arrangements.Add(new Arrangement { ColumnNameFromFile = "PESEL*", HRElementParentId = 8322 });
            rates.Arrangements.Add(new Arrangement { ColumnNameFromFile = "Stawka", HRElementParentId = 100 });
            repository.SaveProfile(rates);
            var edited = new Profile { Name = "Premie", Type = ProfileTypeEnum.Employee };
            repository.SaveProfile(edited);
            EventHandler close = (s, e) => { };
            var editor = ViewModelSource.Create(() => new EditCreateProfileViewModel(repository, repository.ReloadProfile(edited.Id), close));

            // Profiles holds only the other stored profile, so Single finds it; choosing it copies
            // that profile's columns, in their order, into the edited profile, which keeps the
            // name "Premie".
            editor.ProfileToCopy = editor.Profiles.Single();
            var columns = ((Profile)editor.Profile).Arrangements;
            // Renaming the copied column and then reloading the source shows that the source's
            // arrangements did not change with it.
            columns[1].ColumnNameFromFile = "Stawka godzinowa";

            Assert.Equal("Premie", editor.Profile.Name);
            Assert.Equal(new[] { 8322, 100 }, columns.Select(a => a.HRElementParentId));
            Assert.Equal("Stawka", ((Profile)repository.ReloadProfile(rates.Id)).Arrangements[1].ColumnNameFromFile);
        }
    }
}
