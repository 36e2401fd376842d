using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// A closed range of dates, both ends included.
    /// </summary>
    public class DateRange
    {
        public static DateRange FromMinToMax => new DateRange(DateTime.MinValue, DateTime.MaxValue);

        public DateTime Begin { get; }

        public DateTime End { get; }

        public bool IsFromMinToMax => Begin == DateTime.MinValue && End == DateTime.MaxValue;

        /// <summary>
        /// An empty range: both ends at the default date.
        /// </summary>
        public DateRange()
        {
        }

        public DateRange(DateTime begin, DateTime end)
        {
            Begin = begin;
            End = end;
        }

        public bool Contains(DateTime date) => date >= Begin && date <= End;

        public bool Contains(DateRange range) => range != null && Contains(range.Begin) && Contains(range.End);

        public override bool Equals(object obj) => obj is DateRange other && other.Begin == Begin && other.End == End;

        public override int GetHashCode() => Begin.GetHashCode() ^ End.GetHashCode();

        /// <summary>
        /// True for the empty range (both ends at the default date).
        /// </summary>
        public bool IsDefault => Begin == default(DateTime) && End == default(DateTime);

        /// <summary>
        /// Both ends as yyyy-MM-dd joined by the separator.
        /// </summary>
        public string ToString(string separator) => $"{Begin:yyyy-MM-dd}{separator}{End:yyyy-MM-dd}";

        public override string ToString() => $"{Begin:yyyy-MM-dd} - {End:yyyy-MM-dd}";
    }
}
