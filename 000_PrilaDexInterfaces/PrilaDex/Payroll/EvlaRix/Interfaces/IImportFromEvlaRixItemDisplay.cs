/*
 * One imported item as shown: its type name, employee name and description.
 */
namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface IImportFromEvlaRixItemDisplay
    {
        string ItemTypeName { get; }

        string EmployeeName { get; }

        string Description { get; }
    }
}
