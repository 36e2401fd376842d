// Namespaces the link's files import whose types none of the build holds; declared so their
// using lines compile.
namespace Lorvomex.Common.DAL
{
}

namespace PrilaDex.Common.Interfaces.Services
{
}

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.WebApiRequest
{
}
