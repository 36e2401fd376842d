/*
 * Reads the first worksheet of an .xlsx workbook through the Open XML SDK and writes report
 * workbooks. GetColumnsNamesFromFile returns the texts of one header row. GetDataFromFile returns
 * the later rows as MyCell lists along with a copy of the source stylesheet, which SaveReport can
 * take back to write a new one-sheet workbook. Both readers pad gaps through
 * GetExcelCellEnumerator, so list positions follow column letters, and both can leave out hidden
 * columns. GetDataFromFile and SaveReport show failures in a message box instead of throwing.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace PrilaDex.Payroll.Common.BusinessLayer.ImportExcel
{
    public class ImportExcelExcel : IImportExcelExcel
    {
        public ImportExcelExcel()
        { }

        /// <summary>
        /// A cell without a CellValue falls back to its inner text. For a shared-string cell the
        /// stored value is an index into the shared string table, so "2" returns the third item's
        /// text; the table part must then exist.
        /// </summary>
        private static string GetCellValue(Cell cell, SharedStringTablePart stringTablePart)
        {
            string value = cell.CellValue == null ? cell.InnerText : cell.CellValue.Text;
            if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
            {
                return stringTablePart.SharedStringTable.ChildElements[Int32.Parse(value)].InnerText;
            }
            return value;
        }

        /// <summary>
        /// Takes the first run of letters, so "AB12" gives "AB"; a reference with no letters gives
        /// an empty string.
        /// </summary>
        private string GetColumnName(string cellReference)
        {
            Regex regex = new Regex("[A-Za-z]+");
            return regex.Match(cellReference).Value;
        }

        /// <summary>
        /// Reads the letters right to left in base 26, counting the last letter from 'A' = 0 and
        /// every other from 'A' = 1, which gives a zero-based index: "A" is 0, "Z" 25, "AA" 26 + 0
        /// = 26 and "AZ" 26 + 25 = 51. Lowercase letters, other characters and an empty string
        /// throw ArgumentException.
        /// </summary>
        private int ConvertColumnNameToNumber(string columnName)
        {
            Regex alpha = new Regex("^[A-Z]+$");
            if (!alpha.IsMatch(columnName)) throw new ArgumentException();

            char[] colLetters = columnName.ToCharArray();
            Array.Reverse(colLetters);

            int convertedValue = 0;
            for (int i = 0; i < colLetters.Length; i++)
            {
                char letter = colLetters[i];
                int current = i == 0 ? letter - 65 : letter - 64; // ASCII 'A' = 65
                convertedValue += current * (int)Math.Pow(26, i);
            }

            return convertedValue;
        }

        /// <summary>
        /// Turns a zero-based index back into letters: 0 gives "A", and 27 gives "AB" (27 / 26 + 64
        /// = 'A', 27 % 26 + 65 = 'B'). A code of 64 becomes a space, which Trim removes.
        /// </summary>
        private string ColumnLetter(int intCol)
        {
            var intFirstLetter = ((intCol) / 676) + 64;
            var intSecondLetter = ((intCol % 676) / 26) + 64;
            var intThirdLetter = (intCol % 26) + 65;

            var firstLetter = (intFirstLetter > 64) ? (char)intFirstLetter : ' ';
            var secondLetter = (intSecondLetter > 64) ? (char)intSecondLetter : ' ';
            var thirdLetter = (char)intThirdLetter;

            return string.Concat(firstLetter, secondLetter, thirdLetter).Trim();
        }

        /// <summary>
        /// Yields a row's stored cells in order and puts an empty cell in each gap before one. With
        /// cells only in A and C it yields A, a made-up B with an empty value, then C. Nothing is
        /// added after the last stored cell, so rows can differ in length, and rowIdx is used only
        /// in the made-up references.
        /// </summary>
        private IEnumerator<Cell> GetExcelCellEnumerator(Row row, int rowIdx)
        {
            int currentCount = 0;
            foreach (Cell cell in row.Descendants<Cell>())
            {
                string columnName = GetColumnName(cell.CellReference);

                int currentColumnIndex = ConvertColumnNameToNumber(columnName);
                for (; currentCount < currentColumnIndex; currentCount++)
                {
                    Cell emptyCell = new Cell()
                    {
                        DataType = null,
                        CellValue = new CellValue(string.Empty),
                        CellReference = ColumnLetter(currentCount) + rowIdx.ToString(),
                    };
                    yield return emptyCell;
                }

                yield return cell;
                currentCount++;
            }
        }

        /// <summary>
        /// True as soon as any cell has a CellValue, so a row whose cells hold only styles or
        /// inline text counts as empty.
        /// </summary>
        private bool RowHasValue(Row row)
        {
            foreach (Cell cell in row.Descendants<Cell>())
            {
                if (cell.CellValue != null)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Expands each hidden Column range into single 1-based indexes, so a hidden range 2..4
        /// gives 2, 3 and 4.
        /// </summary>
        private List<uint> GetHiddenColumns(WorksheetPart wsPart)
        {
            List<uint> hiddenColIdxs = new List<uint>();
            foreach (var col in wsPart.Worksheet.Descendants<Column>().Where(c => c.Hidden != null && c.Hidden.Value))
            {
                for (uint i = col.Min.Value; i <= col.Max.Value; i++)
                {
                    hiddenColIdxs.Add(i);
                }
            }
            return hiddenColIdxs;
        }

        /// <summary>
        /// Skip is a zero-based position among the Row elements stored in the first sheet, so rows
        /// missing from the file are not counted. An empty list comes back when there is no sheet
        /// or fewer than Skip + 1 rows. Exceptions are not caught here.
        /// </summary>
        public List<string> GetColumnsNamesFromFile(string Path, bool ImportHiddenColumns, int Skip)
        {
            List<string> result = new List<string>();
            SharedStringTablePart shareStringPart = null;

            using (SpreadsheetDocument document = SpreadsheetDocument.Open(Path, false))
            {
                shareStringPart = document.WorkbookPart.SharedStringTablePart;
                WorkbookPart workBookPart = document.WorkbookPart;
                Sheets thesheetcollection = workBookPart.Workbook.Sheets;
                if (thesheetcollection.Count() > 0)
                {
                    //For first sheet we don't need to get Id by name
                    Sheet thesheet = (Sheet)thesheetcollection.ChildElements.GetItem(0);
                    WorksheetPart theWorksheetPart = (WorksheetPart)workBookPart.GetPartById(thesheet.Id);
                    List<uint> hiddenColumnsIdxs = GetHiddenColumns(theWorksheetPart);
                    IEnumerable<Row> rows = theWorksheetPart.Worksheet.Descendants<Row>();
                    if (rows.Count() > Skip)
                    {
                        var cellEnumerator = GetExcelCellEnumerator(rows.ElementAt(Skip), 1);
                        while (cellEnumerator.MoveNext())
                        {
                            // Adding 1 matches the 1-based indexes from GetHiddenColumns: column B
                            // gives 1 + 1 = 2.
                            UInt32 currentColumnIndex = (UInt32)(ConvertColumnNameToNumber((GetColumnName(cellEnumerator.Current.CellReference))) + 1);
                            if (ImportHiddenColumns || (!ImportHiddenColumns && !hiddenColumnsIdxs.Contains(currentColumnIndex)))
                            {
                                string text = GetCellValue(cellEnumerator.Current, shareStringPart).Trim();
                                result.Add(text);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Takes rows from zero-based position FromLine to the end of the first sheet, dropping
        /// rows with no CellValue, and dropping hidden rows and hidden columns unless the matching
        /// flag is set. Stylesheet receives the source workbook's stylesheet.
        /// </summary>
        public List<List<IMyCell>> GetDataFromFile(string Path, int FromLine, ref object Stylesheet, bool ImportHiddenColumns, bool ImportHiddenRows)
        {
            List<List<IMyCell>> result = new List<List<IMyCell>>();
            SharedStringTablePart shareStringPart = null;

            try
            {
                using (SpreadsheetDocument document = SpreadsheetDocument.Open(Path, false))
                {
                    shareStringPart = document.WorkbookPart.SharedStringTablePart;
                    WorkbookPart workBookPart = document.WorkbookPart;
                    Sheets thesheetcollection = workBookPart.Workbook.Sheets;
                    // The clone is not attached to this document, so it stays usable after the
                    // using block disposes the document.
                    Stylesheet = workBookPart.WorkbookStylesPart.Stylesheet.Clone();
                    if (thesheetcollection.Count() > 0)
                    {
                        //For only one sheet
                        Sheet thesheet = (Sheet)thesheetcollection.ChildElements.GetItem(0);
                        WorksheetPart theWorksheetPart = (WorksheetPart)workBookPart.GetPartById(thesheet.Id);
                        List<Row> rows = theWorksheetPart.Worksheet.Descendants<Row>().ToList();
                        List<uint> hiddenColumnsIdxs = GetHiddenColumns(theWorksheetPart);
                        if (rows.Count() > FromLine)
                        {
                            for (int j = FromLine; j < rows.Count; j++)
                            {
                                Row row = rows[j];
                                if (RowHasValue(row))
                                {
                                    if (ImportHiddenRows
                                        || (!ImportHiddenRows
                                        && (row.Hidden == null
                                        || row.Hidden.Value == false)))
                                    {
                                        List<IMyCell> rowList = new List<IMyCell>();
                                        result.Add(rowList);
                                        var cellEnumerator = GetExcelCellEnumerator(row, j + 1);
                                        while (cellEnumerator.MoveNext())
                                        {
                                            UInt32 currentColumnIndex = (UInt32)(ConvertColumnNameToNumber((GetColumnName(cellEnumerator.Current.CellReference))) + 1);
                                            if (ImportHiddenColumns || (!ImportHiddenColumns && !hiddenColumnsIdxs.Contains(currentColumnIndex)))
                                            {
                                                Cell cell = cellEnumerator.Current;
                                                string text = GetCellValue(cell, shareStringPart).Trim();
                                                // A missing DataType is stored as 1 and a missing
                                                // StyleIndex as 0; SaveReport casts the number back
                                                // to CellValues.
                                                rowList.Add(new MyCell(text, cell.DataType != null ? (int)cell.DataType.Value : 1, cell.StyleIndex != null ? cell.StyleIndex.Value : 0));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The rows collected before the failure are still returned, so a cut-short result
                // looks like a shorter file.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Scans the table in order and returns the index of the first item with the same text. If
        /// none matches, it appends the text and returns the old item count, which is the new
        /// index: with "a" and "b" stored, "b" gives 1, and "c" is appended and gives 2. The table
        /// is saved after each append.
        /// </summary>
        private static int InsertSharedStringItem(string text, SharedStringTablePart shareStringPart)
        {
            if (shareStringPart.SharedStringTable == null)
            {
                shareStringPart.SharedStringTable = new SharedStringTable();
            }

            int i = 0;
            foreach (SharedStringItem item in shareStringPart.SharedStringTable.Elements<SharedStringItem>())
            {
                if (item.InnerText == text)
                {
                    return i;
                }

                i++;
            }

            shareStringPart.SharedStringTable.AppendChild(new SharedStringItem(new DocumentFormat.OpenXml.Spreadsheet.Text(text)));
            shareStringPart.SharedStringTable.Save();
            return i;
        }

        /// <summary>
        /// Writes Report into a new workbook at Path with one sheet named "Raport", numbering rows
        /// from 1 in list order and placing each row's cells from column A onward. Stylesheet must
        /// be an Open XML Stylesheet, such as the one from GetDataFromFile, because the cells'
        /// StyleIndex values refer to it. Returns true after closing the document, or false once a
        /// message box has shown the error.
        /// </summary>
        public bool SaveReport(string Path, List<List<IMyCell>> Report, object Stylesheet)
        {
            try
            {
                SpreadsheetDocument document = SpreadsheetDocument.Create(Path, SpreadsheetDocumentType.Workbook);
                WorkbookPart workbookpart = document.AddWorkbookPart();
                workbookpart.AddNewPart<WorkbookStylesPart>("rId3");
                workbookpart.WorkbookStylesPart.Stylesheet = (DocumentFormat.OpenXml.Spreadsheet.Stylesheet)Stylesheet;
                workbookpart.Workbook = new Workbook();
                SharedStringTablePart shareStringPart;
                if (document.WorkbookPart.GetPartsOfType<SharedStringTablePart>().Count() > 0)
                {
                    shareStringPart = document.WorkbookPart.GetPartsOfType<SharedStringTablePart>().First();
                }
                else
                {
                    shareStringPart = document.WorkbookPart.AddNewPart<SharedStringTablePart>();
                }
                WorksheetPart worksheetPart = workbookpart.AddNewPart<WorksheetPart>();
                worksheetPart.Worksheet = new Worksheet();
                Sheets sheets = document.WorkbookPart.Workbook.AppendChild<Sheets>(new Sheets());
                Sheet sheet = new Sheet()
                {
                    Id = document.WorkbookPart.GetIdOfPart(worksheetPart),
                    SheetId = 1,
                    Name = "Raport",
                };
                sheets.Append(sheet);
                SheetData sheetData = new SheetData();
                uint rowIdex = 0;
                foreach (List<IMyCell> rowCells in Report)
                {
                    rowIdex++;
                    int cellIdx = 0;
                    Row row = new Row()
                    {
                        RowIndex = rowIdex,
                    };
                    foreach (IMyCell myCell in rowCells)
                    {
                        Cell cell = new Cell();
                        cell.DataType = (CellValues)myCell.DataType;
                        // Shared-string cells store the index from InsertSharedStringItem; every
                        // other type stores the text as it is.
                        if (cell.DataType == CellValues.SharedString)
                        {
                            int intIndex = InsertSharedStringItem(myCell.Value, shareStringPart);
                            cell.CellValue = new CellValue(intIndex.ToString());
                        }
                        else
                        {
                            cell.CellValue = new CellValue(myCell.Value);
                        }
                        cell.CellReference = ColumnLetter(cellIdx) + rowIdex.ToString();
                        // StyleIndex 0 is left unset rather than written.
                        if (myCell.StyleIndex != 0)
                        {
                            cell.StyleIndex = myCell.StyleIndex;
                        }
                        row.Append(cell);
                        cellIdx++;
                    }
                    sheetData.Append(row);
                }
                worksheetPart.Worksheet.Append(sheetData);
                workbookpart.Workbook.Save();
                document.Close();
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return false;
            }
        }
    }
}
