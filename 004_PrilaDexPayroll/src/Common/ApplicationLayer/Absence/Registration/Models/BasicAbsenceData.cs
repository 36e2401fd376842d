namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models
{
    /// <summary>
    /// What the registration screen was opened for: the category, the employee and, when an
    /// existing absence is edited, its event instance.
    /// </summary>
    public class BasicAbsenceData
    {
        public int CategoryId { get; set; }

        public long EmpId { get; set; }

        public long InstanceId { get; set; }

        /// <summary>
        /// A nonzero instance id means an existing absence is edited.
        /// </summary>
        public bool IsEdit => InstanceId != 0;
    }
}
