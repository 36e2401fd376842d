// Stands in for DevExpress: writes a grid's rows and columns to an Excel file (the grid views' export).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security;
using System.Text;

namespace DevExpress.Xpf.Grid
{
    internal static class GridExport
    {
        private const string SheetNs = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private const string RelNs = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        /// <summary>Writes an .xlsx workbook of one sheet: a header row, then one row per grid row.</summary>
        public static void ToXlsx(string path, string sheetName, IList<ColumnBase> columns, IEnumerable<object> rows)
        {
            using (var stream = File.Create(path))
                ToXlsx(stream, sheetName, columns, rows);
        }

        /// <summary>Writes the .xlsx workbook to a stream.</summary>
        public static void ToXlsx(Stream stream, string sheetName, IList<ColumnBase> columns, IEnumerable<object> rows)
        {
            var sheet = new StringBuilder("<worksheet xmlns=\"" + SheetNs + "\"><sheetData>");
            // Every cell is written as an inline string, so numbers and dates lose their type,
            // whereas the DevExpress grid export keeps cell value types.
            AppendRow(sheet, columns.Select(c => Convert.ToString(c.Header ?? c.FieldName)));
            foreach (var row in rows)
                AppendRow(sheet, columns.Select(c => Convert.ToString(c.GetValue(row))));
            sheet.Append("</sheetData></worksheet>");

            var book = "<workbook xmlns=\"" + SheetNs + "\" xmlns:r=\"" + RelNs + "\"><sheets><sheet name=\""
                + SecurityElement.Escape(sheetName ?? "Sheet1") + "\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>";

            using (var package = Package.Open(stream, FileMode.Create, FileAccess.ReadWrite))
            {
                var bookPart = AddPart(package, "/xl/workbook.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml", book);
                package.CreateRelationship(bookPart.Uri, TargetMode.Internal, RelNs + "/officeDocument");
                var sheetPart = AddPart(package, "/xl/worksheets/sheet1.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml", sheet.ToString());
                bookPart.CreateRelationship(new Uri("worksheets/sheet1.xml", UriKind.Relative), TargetMode.Internal, RelNs + "/worksheet", "rId1");
            }
        }

        /// <summary>Writes an .xls file in the Excel 2003 XML spreadsheet form.</summary>
        public static void ToXls(string path, IList<ColumnBase> columns, IEnumerable<object> rows)
        {
            // The .xls file is written as XML spreadsheet text with string cells, whereas
            // DevExpress writes binary Excel 97-2003 workbooks.
            var text = new StringBuilder("<?xml version=\"1.0\"?><Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\"><Worksheet ss:Name=\"Sheet1\"><Table>");
            foreach (var cells in new[] { columns.Select(c => Convert.ToString(c.Header ?? c.FieldName)) }
                .Concat(rows.Select(r => columns.Select(c => Convert.ToString(c.GetValue(r))))))
            {
                text.Append("<Row>");
                foreach (var cell in cells)
                    text.Append("<Cell><Data ss:Type=\"String\">").Append(SecurityElement.Escape(cell)).Append("</Data></Cell>");
                text.Append("</Row>");
            }
            text.Append("</Table></Worksheet></Workbook>");
            File.WriteAllText(path, text.ToString(), Encoding.UTF8);
        }

        private static void AppendRow(StringBuilder sheet, IEnumerable<string> cells)
        {
            sheet.Append("<row>");
            foreach (var cell in cells)
                sheet.Append("<c t=\"inlineStr\"><is><t>").Append(SecurityElement.Escape(cell)).Append("</t></is></c>");
            sheet.Append("</row>");
        }

        private static PackagePart AddPart(Package package, string uri, string contentType, string xml)
        {
            var part = package.CreatePart(new Uri(uri, UriKind.Relative), contentType);
            using (var writer = new StreamWriter(part.GetStream(), new UTF8Encoding(false)))
                writer.Write(xml);
            return part;
        }
    }
}
