/*
 * Immutable pair of an integer id and a flag telling whether that id carries a value.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public class DataSlot
    {
        public readonly int Id;
        public readonly bool HasValue;

        public DataSlot(int id, bool hasValue)
        {
            Id = id;
            HasValue = hasValue;
        }
    }
}
