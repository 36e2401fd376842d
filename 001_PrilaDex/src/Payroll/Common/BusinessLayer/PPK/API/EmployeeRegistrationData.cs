/*
 * Builds the payload for registering an employee from the XML record UCZESTNIK. The parameterless
 * constructor is for filling the properties by hand. Identity fields are always mapped, and the
 * nested REJESTRACJA block supplies contact, address, employment and extra-contribution data when
 * present. EmployeeFindData can be built from an instance of this class.
 */
using System;

#nullable enable
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
  public class EmployeeRegistrationData
  {
    public EmployeeRegistrationData()
    {

    }
    public EmployeeRegistrationData(PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.UCZESTNIK ucz)
    {
      this.EmployeeNumberKIP = ucz.ID_KADRY;
      this.Name = ucz.IMIE;
      this.SecondName = ucz.IMIE_2;
      this.Surname = ucz.NAZWISKO;
      this.CitizenshipCountryCode = ucz.OBYW;
      this.PESEL = ucz.NR_PESEL;
      // A MinValue birth date is skipped, so BirthDate keeps its default.
      if (ucz.DATA_UR2 != DateTime.MinValue)
      {
        this.BirthDate = ucz.DATA_UR2;
      }
      if ("M".Equals(ucz.PLEC, StringComparison.InvariantCultureIgnoreCase))
      {
        this.Sex = "MALE";
      }
      else if ("K".Equals(ucz.PLEC, StringComparison.InvariantCultureIgnoreCase))
      {
        this.Sex = "FEMALE";
      }
      else
      {
        this.Sex = "UNKNOWN";
      }

      // The type is mapped only when a document number is present: D gives ID, P gives PASSPORT, K
      // gives PERMANENT_RESIDENCE_CARD, anything else gives OTHER. Matching ignores case, and with
      // no number the type stays null.
      if (!string.IsNullOrEmpty(ucz.DOK_TOZ_SYM))
      {
        if ("D".Equals(ucz.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
        {
          this.IdentityDocumentType = "ID";
        }
        else if ("P".Equals(ucz.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
        {
          this.IdentityDocumentType = "PASSPORT";
        }
        else if ("K".Equals(ucz.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
        {
          this.IdentityDocumentType = "PERMANENT_RESIDENCE_CARD";
        }
        else
        {
          this.IdentityDocumentType = "OTHER";
        }
      }

      // The number is copied with its spaces; EmployeeFindData removes them when built from this
      // object.
      this.IdentityDocumentNumber = ucz.DOK_TOZ_SYM;
      this.IdentityDocumentIssuedDate = ucz.DOK_DATA_WYD;
      this.IdentityDocumentValidDate = ucz.DOK_DATA_WAZ;
      // The flag is true exactly when no validity date exists. A null DOK_DATA_WAZ gives true, and
      // any date gives false.
      this.IdentityDocumentNoValidDate = (this.IdentityDocumentValidDate.HasValue ? 0 : 1) != 0;
      // Without REJESTRACJA, the email, phone, prefix, addresses, employment and obligation dates
      // and extra-contribution fields all stay at their defaults.
      if (ucz.REJESTRACJA != null)
      {
        this.ExtraContributionEmployerPercent = ucz.REJESTRACJA.FIR_SKL_DOD_PROCENT;
        this.Email = ucz.REJESTRACJA.KONTAKT_EMAIL;
        this.Phone = ucz.REJESTRACJA.KONTAKT_TEL;

        // DATA_OBOWIAZKU is read as year and month only, so "2021-03" gives 1 March 2021 at
        // midnight. A null or differently formatted value fails the parse and leaves the date
        // null.
        if (DateTime.TryParseExact(ucz.REJESTRACJA.DATA_OBOWIAZKU, "yyyy-MM", null, 
          System.Globalization.DateTimeStyles.None, out var dataObowiazekBezPracownika))
        {
          this.ObligationToRegisterEmployeeDate = dataObowiazekBezPracownika;
        }

        this.EmploymentDate = ucz.REJESTRACJA.DATA_ZATRUDNIENIA;
        this.ExtraContributionEmployerDescription = ucz.REJESTRACJA.FIR_SKL_DOD_OPIS;

        // The prefix 48 is set only alongside a non-empty phone. Otherwise PhonePrefix stays 0.
        if (!string.IsNullOrEmpty(this.Phone))
        {
          this.PhonePrefix = 48; //Poland
        }

        // The residence address object is created whenever REJESTRACJA exists, even if all six of
        // its fields are empty.
        this.Address = new EmployeeAddress();
        this.Address.City = ucz.REJESTRACJA.ADR_ZAM_MSC;
        this.Address.CountryCode = ucz.REJESTRACJA.ADR_ZAM_KRAJ;
        this.Address.LocalNumber = ucz.REJESTRACJA.ADR_ZAM_NR_MIESZ;
        this.Address.PostalCode = ucz.REJESTRACJA.ADR_ZAM_KOD_POCZ;
        this.Address.Street = ucz.REJESTRACJA.ADR_ZAM_ULICA;
        this.Address.StreetNumber = ucz.REJESTRACJA.ADR_ZAM_NR_DOMU;

        // The correspondence address is created only if at least one of its six fields is
        // non-empty; otherwise CorrespondenceAddress stays null.
        if (!(string.IsNullOrEmpty(ucz.REJESTRACJA.ADR_KOR_MSC) &&
               string.IsNullOrEmpty(ucz.REJESTRACJA.ADR_KOR_KRAJ) &&
               string.IsNullOrEmpty(ucz.REJESTRACJA.ADR_KOR_NR_MIESZ) &&
               string.IsNullOrEmpty(ucz.REJESTRACJA.ADR_KOR_KOD_POCZ) &&
               string.IsNullOrEmpty(ucz.REJESTRACJA.ADR_KOR_ULICA) &&
               string.IsNullOrEmpty(ucz.REJESTRACJA.ADR_KOR_NR_DOMU)))
        {
          this.CorrespondenceAddress = new EmployeeAddress();
          this.CorrespondenceAddress.City = ucz.REJESTRACJA.ADR_KOR_MSC;
          this.CorrespondenceAddress.CountryCode = ucz.REJESTRACJA.ADR_KOR_KRAJ;
          this.CorrespondenceAddress.LocalNumber = ucz.REJESTRACJA.ADR_KOR_NR_MIESZ;
          this.CorrespondenceAddress.PostalCode = ucz.REJESTRACJA.ADR_KOR_KOD_POCZ;
          this.CorrespondenceAddress.Street = ucz.REJESTRACJA.ADR_KOR_ULICA;
          this.CorrespondenceAddress.StreetNumber = ucz.REJESTRACJA.ADR_KOR_NR_DOMU;
        }
      }
      // These confirmation defaults are set whether or not REJESTRACJA is present, giving standard
      // frequency and yearly confirmations.
      this.GenerateTransactionConfirmation = enumTransactionConfirmationType.StandardFrequency;
      this.TransactionConfirmationFrequency = enumTransactionConfirmationFrequency.Year;
    }


    public DateTime? ObligationToRegisterEmployeeDate { get; set; }
    public DateTime? EmploymentDate { get; set; }
    public string EmployeeNumberKIP { get; set; }
    public string ExtraContributionEmployerDescription { get; set; }
    public double ExtraContributionEmployerPercent { get; set; }
    public string Name { get; set; }
    public string SecondName { get; set; }
    public string Surname { get; set; }
    public string CitizenshipCountryCode { get; set; }
    public string PESEL { get; set; }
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
    public enumTransactionConfirmationType GenerateTransactionConfirmation { get; set; }
    public enumTransactionConfirmationFrequency? TransactionConfirmationFrequency { get; set; }
  }
}
