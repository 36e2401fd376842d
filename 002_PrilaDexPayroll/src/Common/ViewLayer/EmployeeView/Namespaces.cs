// Namespaces that the employee view files import but that hold none of the types they use.
namespace PrilaDex.Users.Interfaces.Enums { }
namespace PrilaDex.App.Interfaces.Services.UI { }
namespace PrilaDex.Common.Interfaces.Services { }
namespace PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement.ViewModels { }
namespace PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement.Services { }
namespace PrilaDex.Payroll.Common.BusinessLayer.DisplayElements { }
namespace PrilaDex.Payroll.Interfaces.Data { }
