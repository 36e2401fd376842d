// Namespaces that the Excel import, custom display element, report and shared view files import
// but that hold none of the types they use.
namespace PrilaDex.Common.Controls.CustomControls { }
namespace PrilaDex.Common.Interfaces.Controls.Events { }
namespace PrilaDex.Common.Interfaces.Controls.Grid { }
namespace PrilaDex.Forte.Dictionaries.ViewLayer.Controls.Dictionaries { }
namespace PrilaDex.Payroll.Common.ApplicationLayer.ViewModels.HRM { }
namespace PrilaDex.Payroll.Common.BusinessLayer.DisplayElements { }
namespace PrilaDex.Reports { }
namespace PrilaDex.Reports.Interfaces { }
namespace PrilaDex.Reports.ReportManager { }
