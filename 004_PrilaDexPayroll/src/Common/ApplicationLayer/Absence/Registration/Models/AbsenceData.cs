/*
 * Holds one registered absence, meaning its instance id, confirmation flag, date range and name.
 * The constructor also works out once whether the absence covers part of a day.
 */
using System;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models
{
    public class AbsenceData
    {
        public virtual int InstanceId { get; set; }

        public virtual bool IsConfirmed { get; set; }

        public virtual PrilaDex.Payroll.Interfaces.Business.DateRange Range { get; set; }

        public virtual string AbsenceName { get; set; }

        public virtual bool IsHourly { get; set; }

        public AbsenceData(int instId, bool isConfirmed, PrilaDex.Payroll.Interfaces.Business.DateRange range, string absenceName)
        {
            InstanceId = instId;
            IsConfirmed = isConfirmed;
            Range = range;
            AbsenceName = absenceName;

            // True when either end of the range has a nonzero hour or minute; seconds are ignored.
            // For example, 09:30–17:00 gives true, while midnight to midnight gives false. Setting
            // Range later does not recompute this.
            IsHourly = range.Begin.Hour != 0
                       || range.Begin.Minute != 0
                       || range.End.Hour != 0
                       || range.End.Minute != 0;
        }
    }
}
