// Namespaces that files of this part import but that hold none of the types they use.
namespace PrilaDex.Payroll.BusinessLayer.Entities.Xml { }
namespace PrilaDex.Payroll.Process { }
namespace PrilaDex.PIT.BusinessLayer.Entities.Sprzaperb { }
namespace PrilaDex.PIT.BusinessLayer.FieldNames { }
namespace PrilaDex.PIT.BusinessLayer.Helper { }
namespace PrilaDex.Payroll.Common.BusinessLayer.Utils { }
namespace PrilaDex.Payroll.Common.BusinessLayer.Z20 { }
namespace PrilaDex.Payroll.Entities.Interfaces { }
namespace PrilaDex.Payroll.eZLA.BusinessLayer.PayrollModel { }
