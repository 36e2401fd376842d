// Stands in for the native program's period being worked on (IPeriodItem); the modules call none
// of its members.
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class PeriodItem : IPeriodItem
    {
    }
}
