// Namespaces that the e-ZLA views import but that hold none of the types they use.
namespace PrilaDex.Common.Tools.Redundancy { }
namespace PrilaDex.Payroll.BusinessLayer.Managers.Cpp { }
