using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models
{
    /// <summary>
    /// One HR element shown with a user-defined absence: its name and the employee's value in
    /// force on the absence's first day (null when there is none).
    /// </summary>
    public class CustomHrDataElement
    {
        public int ElementId { get; }
        public string Name { get; }
        public HrDataComponentValue Value { get; }

        public CustomHrDataElement(int elementId, string name, HrDataComponentValue value)
        {
            ElementId = elementId;
            Name = name;
            Value = value;
        }
    }
}
