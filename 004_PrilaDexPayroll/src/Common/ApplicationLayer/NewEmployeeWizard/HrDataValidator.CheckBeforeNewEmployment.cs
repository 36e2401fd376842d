using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
  public partial class HrDataValidator
  {
    /// <summary>
    /// Before a new employment exists, no value may still hold on the first possible date; the
    /// first such value of each component is shown.
    /// </summary>
    private bool CheckBeforeNewEmploymentAdded(Dictionary<int, HrDataComponentValue[]> components, DateTime firstPossibleDate, FirstPosibleDateSource dateSrc)
    {
      var openComponents = components
        .Select(x => new KeyValuePair<int, HrDataComponentValue[]>(x.Key, x.Value.Where(comp => comp.Range.End >= firstPossibleDate).ToArray()))
        .Where(x => x.Value.Any())
        .ToList();
      if (!openComponents.Any())
        return true;

      msgService.ShowInformation("Dane kadrowe obowiązują w okresie nowego zatrudnienia:" + Environment.NewLine +
        string.Join(Environment.NewLine, openComponents.Select(FormatComponentRange)) + Environment.NewLine +
        "Ustaw datę zakończenia tych danych mniejszą " + CreateCloseDateDesricption(firstPossibleDate, dateSrc));
      return false;
    }
  }
}
