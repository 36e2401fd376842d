/*
 * Declares creation of navigation items for native commands, on a given window or on the main
 * window; the order defaults to 1000.
 */
using PrilaDex.Navigation.Services;
using System;

namespace PrilaDex.FK.ManagedExtensions.Interfaces
{
    public interface INativeCommandNavigationItemsCreator
    {
        NavigationItem Create(IntPtr targedWindowHandle, uint commandId, string commandName, Func<bool> isVisible = null, double order = 1000.0);

        NavigationItem CreateForMainWindow(uint commandId, string commandName, Func<bool> isVisible = null, double order = 1000.0);
    }
}
