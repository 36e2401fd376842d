// Stands in for the store of the links of reports to personal-files document types
// (IMapRapRepository); the modules call none of its members.
using PrilaDex.Payroll.Common.Interfaces.Raporty.MapRap;

namespace Stubs.Host
{
    public class MapRapRepository : IMapRapRepository
    {
    }
}
