// Stands in for DevExpress (DevExpress.XtraScheduler.IRecurrenceInfo): the rule of a recurring appointment.
using System;

namespace DevExpress.XtraScheduler
{
    public interface IRecurrenceInfo
    {
        DateTime Start { get; set; }

        DateTime End { get; set; }

        TimeSpan Duration { get; set; }

        bool AllDay { get; set; }

        int DayNumber { get; set; }

        int Month { get; set; }

        int OccurrenceCount { get; set; }

        int Periodicity { get; set; }

        RecurrenceRange Range { get; set; }

        RecurrenceType Type { get; set; }

        WeekDays WeekDays { get; set; }

        WeekOfMonth WeekOfMonth { get; set; }
    }
}
