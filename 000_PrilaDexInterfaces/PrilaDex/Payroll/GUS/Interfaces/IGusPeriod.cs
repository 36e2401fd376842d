/*
 * A statement period exposing its quarter number and its last day.
 */
using System;

namespace PrilaDex.Payroll.GUS.Interfaces
{
    public interface IGusPeriod
    {
        int Quarter { get; }

        DateTime GetLastDayOfPeriod();
    }
}
