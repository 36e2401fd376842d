/*
 * Declares a single operation that inserts navigation commands.
 */
namespace PrilaDex.FK.ManagedExtensions.Interfaces
{
    public interface INavigationItemsAdder
    {
        void InsertCommands();
    }
}
