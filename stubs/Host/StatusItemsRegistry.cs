// Stands in for the shell's status bar (IStatusItemsRegistry): it keeps the added items in order.
using System.Collections.Generic;
using PrilaDex.Navigation.Interfaces;

namespace Stubs.Host
{
    public class StatusItemsRegistry : IStatusItemsRegistry
    {
        public List<object> Items { get; } = new List<object>();

        public void AddStatusItem(object statusItem)
        {
            Items.Add(statusItem);
        }
    }
}
