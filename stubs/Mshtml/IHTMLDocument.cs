// Stands in for the HTML engine's COM document base interface (mshtml IHTMLDocument), which the
// view's embedded IHTMLDocument2 extends; no member is called.
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [Guid("626FC520-A41E-11CF-A731-00A0C9082637")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument
    {
    }
}
