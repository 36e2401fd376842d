// Stands in for the native program's payroll summary (ISummary); the modules call none of its
// members.
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class Summary : ISummary
    {
    }
}
