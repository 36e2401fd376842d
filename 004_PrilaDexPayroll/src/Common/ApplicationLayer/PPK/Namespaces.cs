// Namespaces that the PPK files import but that hold none of the types they use.
namespace PrilaDex.Payroll.BusinessLayer.PPK.Entities { }
namespace PrilaDex.Payroll.Interfaces.Specific { }
namespace PrilaDex.Payroll.Managment.Windows.Plugins { }
namespace PrilaDex.Payroll.Managment.Windows.Services { }
namespace PrilaDex.Payroll.Managment.Windows.Services.PluginManagement { }
