// Stands in for the shell's switch of program functions (IFunctionActivator): a function is
// active only when the test or run switched it on; none is by default.
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces;

namespace Stubs.Host
{
    public class FunctionActivator : IFunctionActivator
    {
        public HashSet<FunctionActivityType> Active { get; } = new HashSet<FunctionActivityType>();

        public bool IsFunctionActive(FunctionActivityType function)
        {
            return Active.Contains(function);
        }
    }
}
