// Stands in for the shell's main window as the owner of the modules' windows (IWin32Window): the
// host has no window, so its handle is zero.
using System;
using System.Windows.Interop;

namespace Stubs.Host
{
    public class OwnerWindow : IWin32Window
    {
        public IntPtr Handle => IntPtr.Zero;
    }
}
