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
namespace PrilaDex.Payroll.Interfaces.Business.Components { }
namespace PrilaDex.Payroll.Interfaces.Business.Snapshots { }
namespace PrilaDex.Payroll.Interfaces.Data { }
namespace PrilaDex.CMN.Interfaces.Defs.DataUsages { }
namespace PrilaDex.CurrencyServices { }
namespace PrilaDex.Common.ApplicationLayer.SnapshotLoaders { }
namespace PrilaDex.Common.Styles.Generic.DI { }
namespace PrilaDex.Common.Styles.Generic.MessageBox { }
namespace PrilaDex.Payroll.BusinessLayer.ResourceHelpers { }
namespace PrilaDex.Payroll.Common.BusinessLayer.Tools { }
namespace PrilaDex.Payroll.Common.ApplicationLayer.Utils { }
namespace PrilaDex.Payroll.Common.ApplicationLayer.Validator { }
namespace Lorvomex.Common.Dictionaries { }
namespace Lorvomex.Common.Licencing { }
namespace Lorvomex.Common.Subjects.BankingInfos { }
