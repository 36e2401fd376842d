/*
 * Tests the Excel import of HR element values through ImportDataFromExcelViewModel, with in-memory
 * managers, permissions and file dialog. The constructor writes a two-column workbook (PESEL and a
 * rate of 2.5) to a temporary file, defines the rate element and grants one right; Dispose deletes
 * the file. Open saves a profile that identifies employees by the PESEL column and maps the given
 * columns to the element. It then selects and checks the file in the same order as the form.
 * Private fields and methods are reached by reflection where the view model has no public way in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PrilaDex.Payroll.BusinessLayer;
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
        /// <summary>
        /// Id of the numeric element the workbook's second column is imported into.
        /// ImportWritesTheValueOfTheEmployeesRow also uses it as the HR component's id.
        /// </summary>
        private const int Stawka = 100;
        /// <summary>
        /// Each test gets its own random file name, because xUnit creates a new instance of the
        /// class for every test.
        /// </summary>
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
            // The element is defined as numeric and listed as accessible, so a mapping to it can
            // be checked and imported.
            elements.Elements[Stawka] = new ElementMgr.ElementProperty { name = "Stawka", ElementValueType = ElementValueTypeEnum.Number };
            elements.Accessible.Add(Stawka);
            // UserWithoutTheHrEditRightCannotImport clears this right, and the view model then
            // refuses the import.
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
            // Marked as able to identify, so rows are matched to employees by their PESEL value.
            profile.Arrangements.Add(new Arrangement { ColumnNameFromFile = "PESEL", HRElementParentId = 8322, CanIdentyfity = true });
            // When no column names are given, the file's Stawka column is left without a mapping.
            foreach (string column in mappedColumns)
            {
                profile.Arrangements.Add(new Arrangement { ColumnNameFromFile = column, HRElementParentId = Stawka });
            }

            repository.SaveProfile(profile);
            // The dialog returns this path when ChangeFile asks for a file.
            dialogs.File = path;
            var viewModel = new ImportDataFromExcelViewModel(dialogs, repository, new ImportExcelExcel(), employees,
                elements, new TemplateMgr(), hr, permissions, new PeriodMgr(), null, null);
            viewModel.DateFrom = from;
            viewModel.DateTo = to;
            // The file is selected before it is checked; only after both calls do the column
            // names, PossibleImport and Message reflect the workbook.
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
        public void CancelledFileDialogKeepsTheFileToImport()
        {
            var viewModel = Open("Stawka");
            // An empty answer is what a cancelled dialog returns. The private FileNamePath must
            // still hold the earlier path afterwards.
            dialogs.File = string.Empty;

            viewModel.ChangeFile();

            Assert.Equal(path, typeof(ImportDataFromExcelViewModel).GetField("FileNamePath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(viewModel));
        }

        [Fact]
        public void ReimportedReportGetsTheNewErrorUnderTheErrorHeader()
        {
            // Overwrites the constructor's workbook with one that already has an error column from
            // an earlier report.
            new ImportExcelExcel().SaveReport(path, new List<List<IMyCell>>
            {
                new List<IMyCell> { new MyCell("PESEL"), new MyCell("Stawka"), new MyCell("Błędy") },
                new List<IMyCell> { new MyCell("90010112345"), new MyCell("2.5"), new MyCell("stary błąd") },
            }, new DocumentFormat.OpenXml.Spreadsheet.Stylesheet());
            var viewModel = Open("Stawka");
            object stylesheet = null;
            // The file's rows and one new error are placed straight into the private fields that
            // CreateReport builds the report from.
            var rows = new ImportExcelExcel().GetDataFromFile(path, 1, ref stylesheet, false, false);
            typeof(ImportDataFromExcelViewModel).GetField("Rows", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewModel, rows);
            typeof(ImportDataFromExcelViewModel).GetField("Errors", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewModel, new[] { "nowy błąd" });

            var report = (List<List<IMyCell>>)typeof(ImportDataFromExcelViewModel).GetMethod("CreateReport", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, new object[0]);

            // The existing error header stays the last column and is not added a second time. The
            // old error text in the row is replaced by the new one.
            Assert.Equal(new[] { "PESEL", "Stawka", "Błędy" }, report[0].Select(c => c.Value));
            Assert.Equal(new[] { "90010112345", "2.5", "nowy błąd" }, report[1].Select(c => c.Value));
        }

        [Fact]
        public void ColumnTheProfileDoesNotMapStopsTheImport()
        {
            var viewModel = Open();

            Assert.False(viewModel.PossibleImport);
            // The unmapped file column appears in the profile as an arrangement whose file column
            // name is empty.
            Assert.Contains(((Profile)viewModel.Profile).Arrangements, a => a.ColumnName == "Stawka" && a.ColumnNameFromFile == "");
        }

        [Fact]
        public void UserWithoutTheHrEditRightCannotImport()
        {
            // The right is cleared before Open, so the check runs without it and sets the refusal
            // message.
            permissions.Granted.Clear();

            var viewModel = Open("Stawka");

            Assert.False(viewModel.PossibleImport);
            Assert.Equal("Użytkownik nie posiada prawa do edycji danych kadrowych.", viewModel.Message);
        }

        /// <summary>
        /// Import() names the WPF message box on its error paths and does not load under Mono, so
        /// its steps for the one row are run as it runs them.
        /// </summary>
        [Fact]
        public void ImportWritesTheValueOfTheEmployeesRow()
        {
            employees.Employees.Add(new EmplData { id = 7, Pesel = "90010112345", Name1 = "Anna", Surname = "Nowak" });
            // Employee 7's component for the element, whose rows the import is expected to fill.
            var rates = hr.Component(7, Stawka, Stawka);
            var viewModel = Open("Stawka");
            object stylesheet = null;
            var rows = new ImportExcelExcel().GetDataFromFile(path, 1, ref stylesheet, false, false);
            Action<string, object> set = (name, value) => typeof(ImportDataFromExcelViewModel).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewModel, value);
            Func<string, object[], object> call = (name, args) => typeof(ImportDataFromExcelViewModel).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, args);
            set("Rows", rows);
            set("Errors", new string[rows.Count]);
            set("RightsToElementsAndTemplates", new string[2]);
            // Frees the HR component set before the check, following the order of the import's own
            // steps.
            hr.FreeHRComponentsSet();
            call("CheckElementsAndTemplates", new object[0]);

            // Imports row 0 for employee 7 over the test's month. The row's 2.5 must become the
            // component's only row.
            call("ImportData", new object[] { 0, 7, from, to });

            Assert.Equal(new[] { "2.5" }, rates.Rows.Single().Values);
        }

        /// <summary>
        /// The import's dialogs: picks the test's file.
        /// </summary>
        private class Dialogs : IImportExcelService
        {
            public string File;

            public string ChangeFile() => File;

            /// <summary>
            /// Conflicts are always answered with Cancel, and the answer is never applied to all.
            /// </summary>
            public ResolveConflictEnum ShowResolveConflict(string Message, out bool UseForAll)
            {
                UseForAll = false;
                return ResolveConflictEnum.Cancel;
            }

            public void ShowReport(int NumberOfRows, int NumberOfErrors, EventHandler GetReport) { }

            public void EditCreateProfile(IProfile Profile, string WindowTitle) { }

            /// <summary>
            /// An empty path means no report file is chosen.
            /// </summary>
            public string SaveFileDialog(string FileName) => string.Empty;

            public void SaveLog(int RecordId, OperationLogEnum OperationLogEnum, string Value) { }
        }
    }
}
