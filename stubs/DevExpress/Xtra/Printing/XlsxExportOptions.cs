// Stands in for DevExpress (DevExpress.XtraPrinting.XlsxExportOptions): options of an .xlsx export.
namespace DevExpress.XtraPrinting
{
    public class XlsxExportOptions
    {
        public XlsxExportOptions()
        {
        }

        public XlsxExportOptions(TextExportMode textExportMode, bool showGridLines)
        {
            TextExportMode = textExportMode;
            ShowGridLines = showGridLines;
        }

        public bool ShowGridLines { get; set; }

        /// <summary>
        /// Null until set in this stub; DevExpress starts it as "Sheet".
        /// </summary>
        public string SheetName { get; set; }

        public TextExportMode TextExportMode { get; set; }

        public XlsxExportMode ExportMode { get; set; }
    }
}
