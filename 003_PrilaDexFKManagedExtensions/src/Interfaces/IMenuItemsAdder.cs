/*
 * Declares a single operation that inserts menu items.
 */
namespace PrilaDex.FK.ManagedExtensions.Interfaces
{
    public interface IMenuItemsAdder
    {
        void InsertMenuItems();
    }
}
