/*
 * Snooze choices from 15 minutes to one week, each with a TimeSpan attribute string and a Polish
 * Description label. The strings match the labels as days:hours:minutes:seconds, for example
 * 0:1:0:0 for one hour and 7:0:0:0 for one week.
 */
using PrilaDex.Payroll.Interfaces.Attributes;
using System.ComponentModel;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.Enums
{
    public enum SnoozeTime
    {

        [TimeSpan("0:0:15:0")]
        [Description("15 minut")]
        min15,
        [TimeSpan("0:0:30:0")]
        [Description("30 minut")]
        min30,
        [TimeSpan("0:1:0:0")]
        [Description("1 godz.")]
        hour1,
        [TimeSpan("0:2:0:0")]
        [Description("2 godz.")]
        hour2,
        [TimeSpan("0:4:0:0")]
        [Description("4 godz.")]
        hour4,
        [TimeSpan("1:0:0:0")]
        [Description("1 dzień")]
        day1,
        [TimeSpan("7:0:0:0")]
        [Description("1 tydzień")]
        day7
    }
}
