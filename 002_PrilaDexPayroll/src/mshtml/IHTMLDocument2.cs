/*
 * COM interop view of the MSHTML document interface, extending IHTMLDocument with only execCommand
 * at DispId 1065, where showUI defaults to false and value is optional.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable

namespace mshtml
{
	[Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
	[TypeIdentifier]
	[ComImport]
	public interface IHTMLDocument2 : IHTMLDocument
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1065)]
		bool execCommand([In] [MarshalAs(UnmanagedType.BStr)] string cmdID, [In] [Optional] [DefaultParameterValue(false)] bool showUI, [In] [MarshalAs(UnmanagedType.Struct)] [Optional] object value);
	}
}
