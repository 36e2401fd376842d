/*
 * COM interop declarations for the MSHTML document's dispatch event interface. They expose only
 * the context-menu event, at DispId 1023, and an event interface that lets .NET code subscribe to
 * it through a delegate.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable

namespace mshtml
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("3050F613-98B5-11CF-BB82-00AA00BDCE0B")]
	[TypeIdentifier]
	public interface HTMLDocumentEvents2
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(1023)]
		bool oncontextmenu([In] [MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
	}

	[ComEventInterface(typeof(HTMLDocumentEvents2), typeof(HTMLDocumentEvents2))]
	[TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLDocumentEvents2_Event")]
	public interface HTMLDocumentEvents2_Event
	{
		event HTMLDocumentEvents2_oncontextmenuEventHandler oncontextmenu;
	}
}
