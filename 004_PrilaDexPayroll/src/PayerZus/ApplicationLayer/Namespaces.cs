// Namespaces the import wizard's files import without using any of their types.
namespace PrilaDex.Payroll.ApplicationLayer.Managment.Views { }
namespace PrilaDex.Payroll.Common.ApplicationLayer.Helpers { }
namespace PrilaDex.Payroll.PayerZus.ApplicationLayer.Helpers { }
