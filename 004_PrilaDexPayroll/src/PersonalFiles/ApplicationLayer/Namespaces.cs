// Namespaces that personal-files files import but whose types none of them use.

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Properties { }
namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Services { }
namespace PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles.ViewModels.PersonalFilesManageResource { }
namespace PrilaDex.Common.Styles.Generic.FakeResources { }
namespace PrilaDex.Common.Styles.Generic.Wrappers { }
