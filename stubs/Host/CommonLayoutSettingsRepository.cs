// Stands in for the store of the views' layouts (ICommonLayoutSettingsRepository); the modules call
// none of its members.
using PrilaDex.Common.Interfaces;

namespace Stubs.Host
{
    public class CommonLayoutSettingsRepository : ICommonLayoutSettingsRepository
    {
    }
}
