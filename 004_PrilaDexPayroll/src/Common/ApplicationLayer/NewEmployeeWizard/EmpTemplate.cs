using PrilaDex.Payroll.Interfaces.Business;
using System;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
  /// <summary>
  /// Informacja, że decyzja o zastosowaniu wzorca . Jeżeli SetEndDate = true to data realizacji ustawia się d 'End'.
  /// </summary>
  public class EmpTemplate
  {
    /// <summary>
    /// Id wzorca.
    /// </summary>
    public int TemplateId { get; set; }
    /// <summary>
    /// Data od - od kiedy ma obowiązywać wzorzec.
    /// </summary>
    public DateTime From { get; set; }
    /// <summary>
    /// Informacja, czy ustawić wartość końcową wzorca. Nie dotyczy tych wzorców, gdzie data realizacji to wartość startowa.
    /// </summary>
    public bool SetEndDate { get; set; }
    /// <summary>
    /// Wartości dodatkowe wzorca.
    /// </summary>
    public HrDataValue DataValue { get; set; }
  }
}
