// Stands in for the native program's time of day (ITimePeriod).
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class TimePeriod : ITimePeriod
    {
        public int Godziny { get; set; }

        public int Minuty { get; set; }
    }
}
