/*
 * Declares a single method that returns a StatusProgressItem.
 */
using PrilaDex.Navigation.Services.StatusItems;

namespace PrilaDex.FK.ManagedExtensions.Interfaces
{
    public interface IProgressItemProvider
    {
        StatusProgressItem GetProgressItem();
    }
}
