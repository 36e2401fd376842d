// Stands in for DevExpress (DevExpress.XtraPrinting.XlsxExportMode).
namespace DevExpress.XtraPrinting
{
    public enum XlsxExportMode
    {
        SingleFile,
        SingleFilePageByPage,
        DifferentFiles
    }
}
