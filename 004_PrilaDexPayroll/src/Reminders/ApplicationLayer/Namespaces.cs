// Namespaces that the reminders' files import without using any of their types.
namespace PrilaDex.Payroll.ApplicationLayer.Services.Interfaces { }
namespace PrilaDex.Payroll.ApplicationLayer.Managers.FlagsIndicatorManagers { }
namespace PrilaDex.CMNLibs.Events { }
