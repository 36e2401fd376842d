using System;
using System.Reflection;
using PrilaDex.Payroll.Interfaces.Attributes;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.Enums
{
    public static class TimeSpanEnumExtensions
    {
        /// <summary>
        /// The span of the value's TimeSpan attribute; zero when it has none.
        /// </summary>
        public static TimeSpan GetTimeSpan(this Enum value)
        {
            return GetAttribute(value)?.TimeSpan ?? TimeSpan.Zero;
        }

        /// <summary>
        /// True for the value whose TimeSpan attribute is marked as the default.
        /// </summary>
        public static bool GetIsDefaultTimeSpan(this Enum value)
        {
            return GetAttribute(value)?.IsDefault ?? false;
        }

        private static TimeSpanAttribute GetAttribute(Enum value)
        {
            return value.GetType().GetField(value.ToString())?.GetCustomAttribute<TimeSpanAttribute>();
        }
    }
}
