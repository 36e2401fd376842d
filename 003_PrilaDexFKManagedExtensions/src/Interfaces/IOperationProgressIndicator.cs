/*
 * Declares a settable in-progress flag and status text for an operation indicator.
 */
namespace PrilaDex.FK.ManagedExtensions.Interfaces
{
    public interface IOperationProgressIndicator
    {
        bool IsOperationInProgress { get; set; }
        string Text { get; set; }
    }
}
