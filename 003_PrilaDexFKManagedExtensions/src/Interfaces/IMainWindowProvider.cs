/*
 * Declares a provider that returns the main window handle as an IntPtr.
 */
using PrilaDex.App.Interfaces.Navigation;
using System;

namespace PrilaDex.FK.ManagedExtensions.Interfaces
{
    public interface IMainWindowProvider : IMainWindowHandleProvider
    {
        IntPtr GetMainWindowHandle();
    }
}
