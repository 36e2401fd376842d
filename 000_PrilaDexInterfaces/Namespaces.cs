// Namespaces that first-commit files import but whose types none of the built files use.

namespace PrilaDex.App.Interfaces.Definitions.Operations { }
namespace PrilaDex.App.Interfaces.Tables { }
namespace PrilaDex.Common.Interfaces.WindowManagement { }
namespace PrilaDex.Common.Wpf.Messages { }
namespace PrilaDex.FK.Api.BusinessLayer.Entities.Filters { }
namespace PrilaDex.FK.Api.DataAccessLayer.Interfaces { }
namespace PrilaDex.VatRegisters.Common { }
namespace Lorvomex.Common.UI.Controls { }
