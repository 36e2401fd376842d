/*
 * Builds the identity data used to look up a participant, either from an EmployeeRegistrationData
 * or from the XML record UCZESTNIK. It adds the inherited ParticipantIDPPK identifiers. Both
 * mapping constructors strip spaces from the document number. The XML constructor also turns
 * one-letter codes into the text values listed above Sex and IdentityDocumentType.
 */
using System;

#nullable enable
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{

  public class EmployeeFindData : ParticipantIDPPK
  {


    public EmployeeFindData()
    {

    }

    /// <summary>
    /// Copies the registration fields one to one, except that EmployeeNumberKIP becomes
    /// EmployeeNumber and spaces are removed from the document number, so "AB 123" becomes "AB123".
    /// A null number stays null.
    /// </summary>
    public EmployeeFindData(EmployeeRegistrationData item)
    {
      this.BirthDate = item.BirthDate;
      this.CitizenshipCountryCode = item.CitizenshipCountryCode;
      this.EmployeeNumber = item.EmployeeNumberKIP;
      this.IdentityDocumentType = item.IdentityDocumentType;
      this.IdentityDocumentNumber = item.IdentityDocumentNumber?.Replace(" ", "");
      this.Name = item.Name;
      this.SecondName = item.SecondName;
      this.PESEL = item.PESEL;
      this.Surname = item.Surname;
      this.Sex = item.Sex;
    }

    public EmployeeFindData(PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.UCZESTNIK emplData, ParticipantIDPPK participantIDPPK)
    {
      // A MinValue birth date is not copied, so BirthDate keeps its default value.
      if (emplData.DATA_UR2 != DateTime.MinValue)
      {
        this.BirthDate = emplData.DATA_UR2;
      }

      this.CitizenshipCountryCode = emplData.OBYW;
      this.EmployeeNumber = emplData.ID_KADRY;
      this.IdentityDocumentNumber = emplData.DOK_TOZ_SYM?.Replace(" ", "");
      this.Name = emplData.IMIE;
      this.SecondName = emplData.IMIE_2;
      this.PESEL = emplData.NR_PESEL;
      this.Surname = emplData.NAZWISKO;
      // The comparison ignores case, so "m" and "M" both map to MALE. "K" maps to FEMALE, and null
      // or any other code gives UNKNOWN.
      if ("M".Equals(emplData.PLEC, StringComparison.InvariantCultureIgnoreCase))
      {
        this.Sex = "MALE";
      }
      else if ("K".Equals(emplData.PLEC, StringComparison.InvariantCultureIgnoreCase))
      {
        this.Sex = "FEMALE";
      }
      else
      {
        this.Sex = "UNKNOWN";
      }

      // The document type is set only when a document number exists, so an empty number leaves
      // IdentityDocumentType null. When a number exists, a null or unrecognised type code gives
      // OTHER.
      if (!string.IsNullOrEmpty(emplData.DOK_TOZ_SYM))
      {
        if ("D".Equals(emplData.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
        {
          this.IdentityDocumentType = "ID";
        }
        else if ("P".Equals(emplData.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
        {
          this.IdentityDocumentType = "PASSPORT";
        }
        else if ("K".Equals(emplData.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
        {
          this.IdentityDocumentType = "PERMANENT_RESIDENCE_CARD";
        }
        else
        {
          this.IdentityDocumentType = "OTHER";
        }
      }

      // With a null participant, the inherited ID_KADRY, IDPPK and PZIF_RACH_PPK stay unset.
      if (participantIDPPK != null)
      {
        this.ID_KADRY = participantIDPPK.ID_KADRY;
        this.IDPPK = participantIDPPK.IDPPK;
        this.PZIF_RACH_PPK = participantIDPPK.PZIF_RACH_PPK;
      }
      
    }



    public DateTime BirthDate { get; set; }
    public string CitizenshipCountryCode { get; set; }
    public string EmployeeNumber { get; set; }
    //enum: [ID, PASSPORT, PERMANENT_RESIDENCE_CARD, OTHER]
    public string IdentityDocumentType { get; set; }
    public string IdentityDocumentNumber { get; set; }
    public string Name { get; set; }
    public string SecondName { get; set; }
    public string PESEL { get; set; }
    public string Surname { get; set; }
    //enum: [MALE, FEMALE, UNKNOWN]
    public string Sex { get; set; }
  }
}
