// Stands in for DevExpress (DevExpress.Xpf.Editors.MaskType).
namespace DevExpress.Xpf.Editors
{
    public enum MaskType
    {
        None,
        Simple,
        Regular,
        RegEx,
        Numeric,
        DateTime
    }
}
