/*
 * Holds HR data component values read for one employee, keyed by component id, with single-value
 * and multi-value components kept in separate maps.
 */
using PrilaDex.Payroll.Interfaces.Business;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
  public class WizardHrData
  {
    /// <summary>
    /// AllIds is rebuilt on every read, and an id found in both maps appears twice.
    /// </summary>
    public int[] AllIds => SingleValues.Keys.Concat(MultipleValues.Keys).ToArray();
    public int EmpId { get; set; }
    public Dictionary<int, HrDataComponentValue> SingleValues { get; set; } = new Dictionary<int, HrDataComponentValue>();
    public Dictionary<int, HrDataComponentValue[]> MultipleValues { get; set; } = new Dictionary<int, HrDataComponentValue[]>();
  }
}
