/*
 * Holds a person's names, PESEL, birth date and identity document. The six-argument constructor
 * stores each argument unchanged in the matching property, and the parameterless one leaves them
 * all unset for the caller to fill.
 */
using System;

#nullable enable
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
  public class EmployerData
  {
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string PESEL { get; set; }
    public DateTime Birthdate { get; set; }
    public string IdentityDocumentType { get; set; }
    public string IdentityDocumentNumber { get; set; }

    public EmployerData()
    {
    }
    public EmployerData(string firstName, string lastName, string pesel, DateTime birthdate, string identityDocumentType, string identityDocumentNumber)
    {
      this.FirstName = firstName;
      this.LastName = lastName;
      this.PESEL = pesel;
      this.Birthdate = birthdate;
      this.IdentityDocumentType = identityDocumentType;
      this.IdentityDocumentNumber = identityDocumentNumber;
    }
  }
}
