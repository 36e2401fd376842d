// The files name Unity and CommonServiceLocator under their older namespaces
// (Microsoft.Practices.Unity, Microsoft.Practices.ServiceLocation); the served packages
// Unity 5.11.10 and CommonServiceLocator 2.0.5 hold the same types under these.
global using Unity;
global using Unity.Injection;
global using Unity.Lifetime;
global using Unity.Resolution;
global using CommonServiceLocator;

namespace Microsoft.Practices.Unity { }
namespace Microsoft.Practices.ServiceLocation { }

// Prism namespaces that files import without using any of their types.
namespace Microsoft.Practices.Prism.Regions { }
namespace Microsoft.Practices.Prism.ViewModel { }
namespace Prism.Commands { }
namespace Prism.Ioc { }
namespace Prism.Mvvm { }
namespace Prism.Properties { }
namespace Prism.Regions { }

// Namespaces that files import without using any of their types.
namespace PrilaDex.Payroll.Cpp.Models { }
namespace PrilaDex.Administration.ApplicationLayer { }
namespace PrilaDex.Payroll.GUS.ApplicationLayer.Items { }
namespace PrilaDex.Reports.Interfaces.ApplicationLayer { }
namespace PrilaDex.Reports.Interfaces.EventArgs { }
namespace PrilaDex.Common.Tools.Various { }
namespace PrilaDex.Internal.Tools.Extensions { }
