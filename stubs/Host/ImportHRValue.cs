// Stands in for the native program's import of HR values (IImportHRValue); the link only holds it.
using PrilaDex.Payroll.ApplicationLayer.BusinessLogicMethods;

namespace Stubs.Host
{
    public class ImportHRValue : IImportHRValue
    {
    }
}
