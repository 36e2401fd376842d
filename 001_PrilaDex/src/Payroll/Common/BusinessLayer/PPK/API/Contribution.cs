/*
 * Builds one participant's contribution record from a parsed UCZESTNIK element and its optional
 * SKLADKA. It copies identity data and translates single-letter codes for sex, identity document
 * type and contribution lowering into word values. The four amounts are doubles with explicit
 * camelCase JSON names. Month and Year are never set by the constructor, so the caller must assign
 * them before sending. The ForPmfs name fields are also left to the caller.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using System;
using Newtonsoft.Json;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
    public class Contribution : ParticipantIDPPK
    {
        public Contribution() { }

        /// <summary>
        /// ucz is dereferenced immediately and must not be null. If ucz.SKLADKA is null, the
        /// amounts stay 0 and LoweringBasicContribution stays false.
        /// </summary>
        public Contribution(UCZESTNIK ucz)
        {
            EmployeeName = ucz.IMIE;
            EmployeeSecondName = ucz.IMIE_2;
            EmployeeSurname = ucz.NAZWISKO;
            PZIF_RACH_PPK = ucz.PZIF_RACH_PPK;
            IDPPK = ucz.ID_PPK;
            CitizenshipCountryCode = ucz.OBYW;
            PESEL = ucz.NR_PESEL;
            IdentityDocumentNumber = ucz.DOK_TOZ_SYM;
            // A DATA_UR2 equal to DateTime.MinValue counts as no date, so BirthDate stays null
            // instead of 0001-01-01.
            if (ucz.DATA_UR2 != DateTime.MinValue)
            {
                BirthDate = ucz.DATA_UR2;
            }

            // Case-insensitive match: "m" or "M" gives MALE and "k" or "K" gives FEMALE. Null,
            // empty or any other value falls through to UNKNOWN.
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

            // The type is set only when a document number exists. With a null or empty
            // DOK_TOZ_SYM, IdentityDocumentType stays null even if DOK_TOZ_TYP is filled. An
            // unrecognised type that has a number becomes OTHER.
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

            // Without SKLADKA, ID_KADRY is not assigned either and keeps its inherited default.
            if (ucz.SKLADKA != null)
            {
                ID_KADRY = ucz.SKLADKA.ID_KIP;
                BasicContributionEmployee = ucz.SKLADKA.UCZ_WAR_POD;
                ExtraContributionEmployee = ucz.SKLADKA.UCZ_WAR_DOD;
                BasicContributionEmployer = ucz.SKLADKA.FIR_WAR_POD;
                ExtraContributionEmployer = ucz.SKLADKA.FIR_WAR_DOD;
                // Only T in either case counts as lowering. A null UCZ_OBNIZ_SKL_POD counts as not lowering.
                LoweringBasicContribution = "T".Equals(ucz.SKLADKA.UCZ_OBNIZ_SKL_POD, StringComparison.InvariantCultureIgnoreCase) ? true : false;
            }
        }
        /// <summary>
        /// Neither constructor sets these two fields.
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
        [JsonProperty("basicContributionEmployee")]
        public double BasicContributionEmployee { get; set; }
        [JsonProperty("extraContributionEmployee")]
        public double ExtraContributionEmployee { get; set; }
        [JsonProperty("basicContributionEmployer")]
        public double BasicContributionEmployer { get; set; }
        [JsonProperty("extraContributionEmployer")]
        public double ExtraContributionEmployer { get; set; }
        public bool LoweringBasicContribution { get; set; }
        /// <summary>
        /// Defaults to 0 because the UCZESTNIK constructor does not fill it.
        /// </summary>
        [JsonProperty("month")]
        public int Month { get; set; }
        [JsonProperty("year")]
        public int Year { get; set; }
    }
}
