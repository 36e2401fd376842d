using System;

namespace PrilaDex.Payroll.Interfaces.Cpp
{
    /// <summary>
    /// The native program's HR value windows: an employee's set of HR data, or one element of it.
    /// </summary>
    public interface ICppHrValue
    {
        void ShowHrValueDialog(int empId, long setId);

        /// <summary>
        /// Opens the element's values; dateFrom picks the value in force from that day (null: the
        /// current one).
        /// </summary>
        void ShowHrValueDialogElem(int empId, long elemId, DateTime? dateFrom = null);
    }
}
