using System;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    /// <summary>
    /// How an HR value's dates follow a changed employment date: the new begin and end of its
    /// range (null: open), and optionally a date attribute (AttrId) set from the employment date.
    /// </summary>
    public class DateUpdateDefinition
    {
        public DateUpdateDefinition(Func<DateTime, DateTime> updateBegin, Func<DateTime, DateTime> updateEnd, int attrId, Func<DateTime, DateTime> updateAttr)
        {
            UpdateBegin = updateBegin;
            UpdateEnd = updateEnd;
            AttrId = attrId;
            UpdateAttr = updateAttr;
        }

        public Func<DateTime, DateTime> UpdateBegin { get; }

        public Func<DateTime, DateTime> UpdateEnd { get; }

        public int AttrId { get; }

        public Func<DateTime, DateTime> UpdateAttr { get; }
    }
}
