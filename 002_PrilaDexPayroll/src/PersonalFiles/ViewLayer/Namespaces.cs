// Namespaces that personal-files views import but whose types none of them use.

namespace PrilaDex.Payroll.ViewLayer.Implementation { }
namespace PrilaDex.Common.ViewLayer.Implementation { }
