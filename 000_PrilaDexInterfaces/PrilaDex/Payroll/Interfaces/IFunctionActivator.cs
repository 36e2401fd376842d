namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// The shell's switch of program functions: whether a function is active for this installation.
    /// </summary>
    public interface IFunctionActivator
    {
        bool IsFunctionActive(FunctionActivityType function);
    }
}
