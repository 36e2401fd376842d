// Stands in for DevExpress (DevExpress.XtraPrinting.TextExportMode).
namespace DevExpress.XtraPrinting
{
    public enum TextExportMode
    {
        Value,
        Text
    }
}
