// Stands in for the HTML engine's COM event object (mshtml IHTMLEventObj), which the view's
// embedded interop types name; no member is called.
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [Guid("3050F32D-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLEventObj
    {
    }
}
