/*
 * Holds one employee's ID_KIP together with optional IFId and PPKId strings and two flags, which
 * the constructor sets to false.
 */
#nullable enable
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
  public class EmployeeIDs
  {
    public EmployeeIDs()
    {
      this.ReturnIFiId = false;
      this.FoundTheSameEmployee = false;
    }

    public int ID_KIP { get; set; }
    public string? IFId { get; set; }
    public string? PPKId { get; set; }
    public bool ReturnIFiId { get; set; }
    public bool FoundTheSameEmployee { get; set; }
  }
}
