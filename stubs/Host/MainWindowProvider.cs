// Stands in for the native FK program's main window (IMainWindowProvider): the host has no
// window, so its handle is zero.
using System;
using PrilaDex.FK.ManagedExtensions.Interfaces;

namespace Stubs.Host
{
    public class MainWindowProvider : IMainWindowProvider
    {
        public IntPtr GetMainWindowHandle()
        {
            return IntPtr.Zero;
        }
    }
}
