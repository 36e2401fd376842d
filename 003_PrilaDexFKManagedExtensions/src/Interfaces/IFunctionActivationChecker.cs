/*
 * Declares a check of whether a function, given by name, is active.
 */
namespace PrilaDex.FK.ManagedExtensions.Interfaces
{
    public interface IFunctionActivationChecker
    {
        bool IsFunctionActive(string functionName);
    }
}
