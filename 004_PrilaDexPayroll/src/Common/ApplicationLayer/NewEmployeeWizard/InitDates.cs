/*
 * Holds the operation range start and the first possible date, together with that date's source.
 */
using System;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
  public class InitDates
  {
    public DateTime BeginHrDataOperationRange;
    public DateTime FirstPossibleDate;
    public FirstPosibleDateSource FirstPossibleDateSource;
  }
}
