// Namespaces that the new-employee wizard and employee view files import but that hold none of
// the types they use.
namespace PrilaDex.Payroll.ApplicationLayer.Logic { }
namespace PrilaDex.Payroll.ApplicationLayer.Misc { }
namespace PrilaDex.Payroll.ApplicationLayer.ViewModels.Components { }
namespace PrilaDex.Payroll.ApplicationLayer.ViewModels.Dictionaries { }
namespace PrilaDex.Payroll.ApplicationLayer.ViewModels.Sections { }
namespace PrilaDex.Payroll.Dao.Entity { }
namespace PrilaDex.Payroll.ViewLayer { }
namespace PrilaDex.Payroll.ViewLayer.Misc { }
namespace PrilaDex.CMNLibs.Dictionaries { }
