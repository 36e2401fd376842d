// Stands in for DevExpress (DevExpress.XtraPrinting.XlsxExportOptionsEx).
using DevExpress.Export;

namespace DevExpress.XtraPrinting
{
    public class XlsxExportOptionsEx : XlsxExportOptions
    {
        public ExportType ExportType { get; set; }
    }
}
