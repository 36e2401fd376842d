// Stands in for DevExpress: namespaces the files import without using a type from them. A using directive
// needs its namespace to hold a type, so each gets an empty internal one.
namespace DevExpress.Data.Helpers
{
    internal static class NamespaceAnchor
    {
    }
}

namespace DevExpress.Xpf.Editors.Helpers
{
    internal static class NamespaceAnchor
    {
    }
}

namespace DevExpress.Xpf.LayoutControl
{
    internal static class NamespaceAnchor
    {
    }
}

namespace DevExpress.Xpf.PropertyGrid
{
    internal static class NamespaceAnchor
    {
    }
}

namespace DevExpress.XtraPrinting.Native
{
    internal static class NamespaceAnchor
    {
    }
}

namespace DevExpress.XtraScheduler.Xml
{
    internal static class NamespaceAnchor
    {
    }
}
