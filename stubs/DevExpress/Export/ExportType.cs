// Stands in for DevExpress (DevExpress.Export.ExportType).
namespace DevExpress.Export
{
    public enum ExportType
    {
        Default,
        DataAware,
        WYSIWYG
    }
}
