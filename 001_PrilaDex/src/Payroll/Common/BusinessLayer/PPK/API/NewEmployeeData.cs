/*
 * Holds a new employee's identity, document, contact, address and transaction-confirmation
 * settings. It has no mapping logic, so every property is set by the caller. It has the same
 * identity and contact fields as EmployeeRegistrationData but no KIP number, employment dates or
 * extra-contribution fields.
 */
using System;

#nullable enable
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
  public class NewEmployeeData
  {
    public string EmployeeNumber { get; set; }
    public string Name { get; set; }
    public string PESEL { get; set; }
    public string SecondName { get; set; }
    public string Surname { get; set; }
    public string CitizenshipCountryCode { get; set; }
    public DateTime BirthDate { get; set; }
    public string Sex { get; set; }
    public string IdentityDocumentType { get; set; }
    public string IdentityDocumentNumber { get; set; }
    public DateTime? IdentityDocumentIssuedDate { get; set; }
    public DateTime? IdentityDocumentValidDate { get; set; }
    public bool IdentityDocumentNoValidDate { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public int PhonePrefix { get; set; }
    public EmployeeAddress Address { get; set; }
    public EmployeeAddress CorrespondenceAddress { get; set; }
    /// <summary>
    /// Unlike in EmployeeRegistrationData, both confirmation settings here are nullable and have no
    /// default.
    /// </summary>
    public enumTransactionConfirmationType? GenerateTransactionConfirmation { get; set; }
    public enumTransactionConfirmationFrequency? TransactionConfirmationFrequency { get; set; }

    public NewEmployeeData()
    {

    }
  }
}
