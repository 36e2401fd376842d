// Stands in for DevExpress (DevExpress.Xpf.Core.ButtonParts): the names of a window's caption buttons.
namespace DevExpress.Xpf.Core
{
    public enum ButtonParts
    {
        PART_CloseButton,
        PART_MinimizeButton,
        PART_MaximizeButton,
        PART_RestoreButton
    }
}
