// Stands in for DevExpress (DevExpress.Xpf.Core.FloatingMode): how a floating window is hosted.
namespace DevExpress.Xpf.Core
{
    public enum FloatingMode
    {
        Window,
        Popup,
        Adorner
    }
}
