/*
 * Holds a company register entry: a Use flag, the register's name, country, registration date and
 * number, all set by the caller.
 */
using System;

#nullable enable
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
  public class RegisterData
  {
    public bool Use { get; set; }
    public string? CompanyRegister { get; set; }
    public string? RegistrationCountry { get; set; }
    public DateTime RegistrationDate { get; set; }
    public string? RegistrationNumber { get; set; }
  }
}
