// Namespaces that first-commit files import but whose types none of the built files use
// (a namespace without types is seen only inside its own project).

namespace PrilaDex.App.Interfaces.Definitions.Operations { }
namespace PrilaDex.App.Interfaces.Tables { }
namespace PrilaDex.Common.Interfaces.WindowManagement { }
namespace PrilaDex.Common.Wpf.Messages { }
namespace PrilaDex.FK.Api.BusinessLayer.Entities.Filters { }
namespace PrilaDex.FK.Api.DataAccessLayer.Interfaces { }
namespace PrilaDex.FK.ManagedExtensions.Commands { }
namespace PrilaDex.VatRegisters.Common { }
namespace Lorvomex.Common.UI.Controls { }
