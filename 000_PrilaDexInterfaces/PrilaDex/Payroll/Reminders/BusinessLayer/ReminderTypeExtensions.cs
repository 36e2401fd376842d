using System.Reflection;

namespace PrilaDex.Payroll.Reminders.BusinessLayer
{
    public static class ReminderTypeExtensions
    {
        /// <summary>
        /// The type's filter conditions; a type without them is not filterable and has no
        /// subtypes.
        /// </summary>
        public static ReminderFilterConditionsAttribute GetFilterConditions(this ReminderType type)
        {
            FieldInfo field = typeof(ReminderType).GetField(type.ToString());
            return field?.GetCustomAttribute<ReminderFilterConditionsAttribute>() ?? new ReminderFilterConditionsAttribute(false);
        }
    }
}
