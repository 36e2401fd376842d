// Stands in for the shell's settings for adding a company in a wizard (IAddCompanyConfiguration),
// of which no member is used.
using PrilaDex.Administration.Interfaces;

namespace Stubs.Host
{
    public class AddCompanyConfiguration : IAddCompanyConfiguration
    {
    }
}
