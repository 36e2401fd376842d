using System;
using System.Collections.Generic;
using System.IO;
using PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel.ViewModels;
using PrilaDex.Payroll.Common.BusinessLayer.ImportExcel;
using PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.ImportExcel
{
    public class ImportDataFromExcelTests : IDisposable
    {
        private const int Stawka = 100;
        private readonly string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
        private readonly Dialogs dialogs = new Dialogs();
        private readonly EmployeeMgr employees = new EmployeeMgr();
        private readonly HRMgr hr = new HRMgr();
        private readonly ElementMgr elements = new ElementMgr();
        private readonly PermissionMgr permissions = new PermissionMgr();
        private readonly DateTime from = new DateTime(2026, 4, 1);
        private readonly DateTime to = new DateTime(2026, 4, 30);

        public ImportDataFromExcelTests()
        {
            new ImportExcelExcel().SaveReport(path, new List<List<IMyCell>>
            {
                new List<IMyCell> { new MyCell("PESEL"), new MyCell("Stawka") },
                new List<IMyCell> { new MyCell("90010112345"), new MyCell("2.5", DataTypeEnum.Number, 0) },
            }, new DocumentFormat.OpenXml.Spreadsheet.Stylesheet());
            elements.Elements[Stawka] = new ElementMgr.ElementProperty { name = "Stawka", ElementValueType = ElementValueTypeEnum.Number };
            elements.Accessible.Add(Stawka);
            permissions.Granted.Add(131072);
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        private ImportDataFromExcelViewModel Open(params string[] mappedColumns)
        {
            var repository = new ImportExcelRepository();
            var profile = new Profile { Name = "Stawki", Type = ProfileTypeEnum.Employee };
            profile.Arrangements.Add(new Arrangement { ColumnNameFromFile = "PESEL", HRElementParentId = 8322, CanIdentyfity = true });
            foreach (string column in mappedColumns)
            {
                profile.Arrangements.Add(new Arrangement { ColumnNameFromFile = column, HRElementParentId = Stawka });
            }

            repository.SaveProfile(profile);
            dialogs.File = path;
            var viewModel = new ImportDataFromExcelViewModel(dialogs, repository, new ImportExcelExcel(), employees,
                elements, new TemplateMgr(), hr, permissions, new PeriodMgr(), null, null);
            viewModel.DateFrom = from;
            viewModel.DateTo = to;
            viewModel.ChangeFile();
            viewModel.CheckFile();
            return viewModel;
        }

        [Fact]
        public void WorkbookMatchingTheProfileIsReadyToImport()
        {
            var viewModel = Open("Stawka");

            Assert.Equal(new[] { "PESEL", "Stawka" }, viewModel.ColumnsNamesFromFile);
            Assert.True(viewModel.PossibleImport);
            Assert.Equal("Plik do importu jest zgodny z wybranym szablonem", viewModel.Message);
        }

        [Fact]
        public void ColumnTheProfileDoesNotMapStopsTheImport()
        {
            var viewModel = Open();

            Assert.False(viewModel.PossibleImport);
            Assert.Contains(((Profile)viewModel.Profile).Arrangements, a => a.ColumnName == "Stawka" && a.ColumnNameFromFile == "");
        }

        [Fact]
        public void UserWithoutTheHrEditRightCannotImport()
        {
            permissions.Granted.Clear();

            var viewModel = Open("Stawka");

            Assert.False(viewModel.PossibleImport);
            Assert.Equal("Użytkownik nie posiada prawa do edycji danych kadrowych.", viewModel.Message);
        }

        /// <summary>
        /// The import's dialogs: picks the test's file.
        /// </summary>
        private class Dialogs : IImportExcelService
        {
            public string File;

            public string ChangeFile() => File;

            public ResolveConflictEnum ShowResolveConflict(string Message, out bool UseForAll)
            {
                UseForAll = false;
                return ResolveConflictEnum.Cancel;
            }

            public void ShowReport(int NumberOfRows, int NumberOfErrors, EventHandler GetReport) { }

            public void EditCreateProfile(IProfile Profile, string WindowTitle) { }

            public string SaveFileDialog(string FileName) => string.Empty;

            public void SaveLog(int RecordId, OperationLogEnum OperationLogEnum, string Value) { }
        }
    }
}
