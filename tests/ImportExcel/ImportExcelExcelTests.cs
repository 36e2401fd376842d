/*
 * Round-trips a small sheet through ImportExcelExcel. SaveReport writes two rows of cells to a
 * temp .xlsx file, and then the column names and data rows are read back. The test checks that the
 * header row is kept apart from the data, that cell text is trimmed, that the numeric type
 * survives and that the stylesheet is handed back through the ref argument.
 */
using System.Collections.Generic;
using System.IO;
using DocumentFormat.OpenXml.Spreadsheet;
using PrilaDex.Payroll.Common.BusinessLayer.ImportExcel;
using PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
using Xunit;

namespace PrilaDex.Tests.ImportExcel
{
    public class ImportExcelExcelTests
    {
        /// <summary>
        /// Data-type codes that the cells are built with; the read-back row must still show Number
        /// on its second cell.
        /// </summary>
        private const int SharedString = 3;
        private const int Number = 1;

        [Fact]
        public void SavedReportReadsBackWithHeadersAndSharedStringsResolved()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            var excel = new ImportExcelExcel();
            var report = new List<List<IMyCell>>
            {
                new List<IMyCell> { new MyCell("PESEL", SharedString, 0), new MyCell("Stawka", SharedString, 0) },
                new List<IMyCell> { new MyCell(" 90010112345 ", SharedString, 0), new MyCell("2.5", Number, 0) },
            };
            try
            {
                Assert.True(excel.SaveReport(path, report, new Stylesheet()));

                object stylesheet = null;
                var rows = excel.GetDataFromFile(path, 1, ref stylesheet, false, false);

                Assert.Equal(new[] { "PESEL", "Stawka" }, excel.GetColumnsNamesFromFile(path, false, 0));
                Assert.Single(rows);
                Assert.Equal("90010112345", rows[0][0].Value);
                Assert.Equal("2.5", rows[0][1].Value);
                Assert.Equal(Number, rows[0][1].DataType);
                Assert.NotNull(stylesheet);
            }
            finally
            {
                // The finally block removes the temp file even when an assertion fails.
                File.Delete(path);
            }
        }
    }
}
