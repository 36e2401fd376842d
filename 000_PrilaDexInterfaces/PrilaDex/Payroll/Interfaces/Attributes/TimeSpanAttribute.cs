using System;
using System.Globalization;

namespace PrilaDex.Payroll.Interfaces.Attributes
{
    /// <summary>
    /// A time span for an enum value, written days:hours:minutes:seconds ("1:0:0:0" is one day);
    /// isDefault marks the value chosen first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TimeSpanAttribute : Attribute
    {
        public TimeSpanAttribute(string value)
            : this(value, false)
        {
        }

        public TimeSpanAttribute(string value, bool isDefault)
        {
            TimeSpan = TimeSpan.ParseExact(value, @"d\:h\:m\:s", CultureInfo.InvariantCulture);
            IsDefault = isDefault;
        }

        public TimeSpan TimeSpan { get; private set; }

        public bool IsDefault { get; private set; }
    }
}
