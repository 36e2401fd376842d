// Stands in for the shell's program information (IApplicationInfo): the values the test or run
// sets.
using PrilaDex.App.Interfaces;

namespace Stubs.Host
{
    public class ApplicationInfo : IApplicationInfo
    {
        public SageProductLine ProductLine { get; set; }

        public string ProductName { get; set; }
    }
}
