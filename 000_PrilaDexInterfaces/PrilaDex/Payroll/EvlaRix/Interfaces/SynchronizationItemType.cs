/*
 * Kinds of synchronization item: employee, events, or a changed employee balance.
 */
namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public enum SynchronizationItemType
    {
        Employee,
        Events,
        EmployeeBalanceChanged,
    }
}
