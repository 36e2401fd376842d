// Stands in for DevExpress (DevExpress.XtraScheduler.RecurrenceInfo): a recurrence rule's values.
using System;

namespace DevExpress.XtraScheduler
{
    public class RecurrenceInfo : IRecurrenceInfo
    {
        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public TimeSpan Duration { get; set; }

        public bool AllDay { get; set; }

        public int DayNumber { get; set; } = 1;

        public int Month { get; set; } = 1;

        public int OccurrenceCount { get; set; } = 1;

        public int Periodicity { get; set; } = 1;

        public RecurrenceRange Range { get; set; }

        public RecurrenceType Type { get; set; }

        public WeekDays WeekDays { get; set; } = WeekDays.Monday;

        public WeekOfMonth WeekOfMonth { get; set; } = WeekOfMonth.First;

        public RecurrenceInfo Clone() => (RecurrenceInfo)MemberwiseClone();
    }
}
