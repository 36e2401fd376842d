using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Reminders.BusinessLayer
{
    /// <summary>
    /// How a reminder type shows in the list's type filter: Filterable types are offered, and a
    /// type with SubTypes stands for those types (given as their int values).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ReminderFilterConditionsAttribute : Attribute
    {
        public ReminderFilterConditionsAttribute(bool filterable, params int[] subTypes)
        {
            Filterable = filterable;
            SubTypes = new List<int>(subTypes);
        }

        public bool Filterable { get; private set; }

        public List<int> SubTypes { get; private set; }
    }
}
