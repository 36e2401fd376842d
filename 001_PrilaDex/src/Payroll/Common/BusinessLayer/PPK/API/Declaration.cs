/*
 * Turns a DEKLARACJA and its UCZESTNIK into a declaration record, copying the participant's
 * personal data and mapping the declaration enum to an English word. ucz is required and is
 * dereferenced first. dekl may be null: DeclarationDate, ContributionPercent and ID_KADRY then
 * keep their defaults and DeclarationType stays empty.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using System;
using DeclarationTypeEnum = PrilaDex.Payroll.Common.Interfaces.PPK.Enums.DeclarationType;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
    public class Declaration : ParticipantIDPPK
    {
        public Declaration() { }

		public Declaration(DEKLARACJA dekl, UCZESTNIK ucz)
		{
			EmployeeName = ucz.IMIE;
			EmployeeSecondName = ucz.IMIE_2;
			EmployeeSurname = ucz.NAZWISKO;
			CitizenshipCountryCode = ucz.OBYW;
			PESEL = ucz.NR_PESEL;
			IdentityDocumentNumber = ucz.DOK_TOZ_SYM;
			if (ucz.DATA_UR2 != DateTime.MinValue)
			{
				BirthDate = ucz.DATA_UR2;
			}
			// Starts as an empty string, not null, so a null dekl or an unmapped declaration type
			// yields "".
			DeclarationType = string.Empty;
			PZIF_RACH_PPK = ucz.PZIF_RACH_PPK;
			IDPPK = ucz.ID_PPK;

			if ("M".Equals(ucz.PLEC, StringComparison.InvariantCultureIgnoreCase))
			{
				Sex = "MALE";
			}
			else if ("K".Equals(ucz.PLEC, StringComparison.InvariantCultureIgnoreCase))
			{
				Sex = "FEMALE";
			}
			else
			{
				Sex = "UNKNOWN";
			}

			if (!string.IsNullOrEmpty(ucz.DOK_TOZ_SYM))
			{
				// D = DOWOD_OSOB, P = PASZPORT, K = KARTA_POBYTU
				if ("D".Equals(ucz.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
				{
					IdentityDocumentType = "ID";
				}
				else if ("P".Equals(ucz.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
				{
					IdentityDocumentType = "PASSPORT";
				}
				else if ("K".Equals(ucz.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
				{
					IdentityDocumentType = "PERMANENT_RESIDENCE_CARD";
				}
				else
				{
					IdentityDocumentType = "OTHER";
				}
			}


			if (dekl != null)
			{
				ID_KADRY = dekl.ID_KIP;
				DeclarationDate = dekl.DATA_DEKLARACJI;
				ContributionPercent = dekl.PROCENT_SKLADKI;
				// Only five enum values are mapped, for example WZNOWIENIE to RESUME and
				// ZMIANA_ABSE to RESIGNATION. Any other TYP_DEKLARACJI keeps the empty string set
				// above.
				if (dekl.TYP_DEKLARACJI == DeclarationTypeEnum.ZMIANA_ABSE)
				{
					DeclarationType = "RESIGNATION";
				}
				else if (dekl.TYP_DEKLARACJI == DeclarationTypeEnum.WZNOWIENIE)
				{
					DeclarationType = "RESUME";
				}
				else if (dekl.TYP_DEKLARACJI == DeclarationTypeEnum.ZMIANA_AWTD_NA)
				{
					DeclarationType = "AUTOMATIC_RESUME";
				}
				else if (dekl.TYP_DEKLARACJI == DeclarationTypeEnum.ZMIANA_SKL_PRAC)
				{
					DeclarationType = "BASIC_CONTRIBUTION_CHANGE";
				}
				else if (dekl.TYP_DEKLARACJI == DeclarationTypeEnum.ZMIANA_SKL_PREM)
				{
					DeclarationType = "EXTRA_CONTRIBUTION_CHANGE";
				}
			}
		}
        public DateTime DeclarationDate { get; set; }
        public string DeclarationType { get; set; }
        /// <summary>
        /// A float copied unchanged from PROCENT_SKLADKI.
        /// </summary>
        public float ContributionPercent { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeSecondName { get; set; }
        public string EmployeeSurname { get; set; }
        public string Sex { get; set; }
        public string CitizenshipCountryCode { get; set; }
        public string PESEL { get; set; }
        public string IdentityDocumentNumber { get; set; }
        public string IdentityDocumentType { get; set; }
        public DateTime? BirthDate { get; set; }
    }
}
