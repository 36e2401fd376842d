/*
 * Reminder lead times for a new reminder, each labelled in Polish as that long "before". The
 * TimeSpan strings follow days:hours:minutes:seconds, from 0:0:00:0 for none up to 14:0:0:0 for
 * two weeks.
 */
using PrilaDex.Payroll.Interfaces.Attributes;
using System.ComponentModel;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.Enums
{
    public enum SnoozeTimeNewReminder
    {
        /// <summary>
        /// A zero span labelled "do not remind" stands for no reminder.
        /// </summary>
        [TimeSpan("0:0:00:0")]
        [Description("nie przypominaj")]
        none,
        /// <summary>
        /// min15 is the only member passing a second argument, true, to its TimeSpan attribute.
        /// </summary>
        [TimeSpan("0:0:15:0",true)]
        [Description("15 minut przed")]
        min15,
        [TimeSpan("0:0:30:0")]
        [Description("30 minut przed")]
        min30,
        [TimeSpan("0:1:0:0")]
        [Description("1 godz. przed")]
        hour1,
        [TimeSpan("0:2:0:0")]
        [Description("2 godz. przed")]
        hour2,
        [TimeSpan("0:4:0:0")]
        [Description("4 godz. przed")]
        hour4,
        [TimeSpan("0:8:0:0")]
        [Description("8 godz. przed")]
        hour8,
        [TimeSpan("1:0:0:0")]
        [Description("1 dzień przed")]
        day1,
        [TimeSpan("7:0:0:0")]
        [Description("1 tydzień przed")]
        day7,
        [TimeSpan("14:0:0:0")]
        [Description("2 tygodnie przed")]
        day14
    }
}
