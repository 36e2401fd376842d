/*
 * Builds a correction record for one participant from a UCZESTNIK and a KOREKTA. It uses the same
 * personal-data mapping as the contribution record, but the amounts, the lowering flag and the
 * period come from the correction. If either input is null, the constructor leaves every property
 * at its default. Unlike Contribution, there are no JsonProperty attributes, so serialized names
 * follow the serializer's own settings.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using System;
using System.Globalization;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
    public class Correction : ParticipantIDPPK
    {
        public Correction() { }

        public Correction(UCZESTNIK ucz, KOREKTA korekta)
        {
            // Both inputs are required. If either is null the object stays empty, with null
            // strings and zero amounts, and no exception is thrown.
            if (ucz != null && korekta != null)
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
                PZIF_RACH_PPK = ucz.PZIF_RACH_PPK;
                IDPPK = ucz.ID_PPK;
                ID_KADRY = korekta.ID_KIP;
                BasicContributionEmployee = korekta.UCZ_WAR_POD;
                ExtraContributionEmployee = korekta.UCZ_WAR_DOD;
                BasicContributionEmployer = korekta.FIR_WAR_POD;
                ExtraContributionEmployer = korekta.FIR_WAR_DOD;
                // Only T in either case counts as lowering, and a null UCZ_OBNIZ_SKL_POD counts as not lowering.
                LoweringBasicContribution = "T".Equals(korekta.UCZ_OBNIZ_SKL_POD, StringComparison.InvariantCultureIgnoreCase) ? true : false;

                // SKL_ZA_OKRES must match "yyyy-MM" exactly. For example, "2020-03" gives Year
                // 2020 and Month 3. "2020-3", a full date or null fails the parse and leaves Year
                // and Month at 0.
                if (DateTime.TryParseExact(korekta.SKL_ZA_OKRES, "yyyy-MM", null, DateTimeStyles.None, out DateTime skl_za_okres))
                {
                    Year = skl_za_okres.Year;
                    Month = skl_za_okres.Month;
                }

                // "M" maps to MALE and "K" to FEMALE, ignoring case; anything else, null included,
                // maps to UNKNOWN.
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

                // The document type is filled only when a document number is present; otherwise it
                // stays null. Unknown codes become OTHER.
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
            }


        }

        /// <summary>
        /// Not set by the constructor; the caller fills them if needed.
        /// </summary>
        public string EmployeeNameForPmfs { get; set; }
        public string EmployeeSurnameForPmfs { get; set; }

        public string EmployeeName { get; set; }
        public string EmployeeSecondName { get; set; }
        public string EmployeeSurname { get; set; }
        public string Sex { get; set; }
        public string CitizenshipCountryCode { get; set; }
        public string PESEL { get; set; }
        public DateTime? BirthDate { get; set; }
        public string IdentityDocumentNumber { get; set; }
        public string IdentityDocumentType { get; set; }
        public double BasicContributionEmployee { get; set; }
        public double ExtraContributionEmployee { get; set; }
        public double BasicContributionEmployer { get; set; }
        public double ExtraContributionEmployer { get; set; }
        public bool LoweringBasicContribution { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
    }
}
