/*
 * Flat data carrier for IEmployeesDaneEvlaRixData. It holds an integer ID_KIP; name, position,
 * contact, bank and tax office strings; two dates; employment type and working time; two parallel
 * groups of nine address fields prefixed ADR_ZAM_ and ADR_KOR_ with matching suffixes; an integer
 * PRACA_ZDALNA and a PRZELOZONY string. It has no logic.
 */
using PrilaDex.Payroll.Common.Interfaces.EvlaRix;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.EvlaRix.Entities
    {
    public class EmployeesDaneEvlaRixData : IEmployeesDaneEvlaRixData
        {
        public int ID_KIP { get; set; }
        public string FIRST_NAME { get; set; }
        public string LAST_NAME { get; set; }
        public string POSITION { get; set; }
        public string KONTAKT_EMAIL { get; set; }
        public string KONTAKT_TEL { get; set; }
        public string BANK_ACCOUNT { get; set; }
        public string TAX_OFFICE { get; set; }
        /// <summary>
        /// Both dates are non-nullable DateTime, so an unset date is DateTime.MinValue rather than
        /// null, and a missing date can only show up as that value.
        /// </summary>
        public DateTime DATE_OF_EMPLOYMENT { get; set; }
        public DateTime CONTRACT_EXPIRATION_DATE { get; set; }
        public string EMLOYMENT_TYPE { get; set; }
        public string WORKING_TIME { get; set; }
        public string ADR_ZAM_KRAJ { get; set; }
        public string ADR_ZAM_KOD_POCZ { get; set; }
        public string ADR_ZAM_POCZ { get; set; }
        public string ADR_ZAM_MSC { get; set; }
        public string ADR_ZAM_ULICA { get; set; }
        public string ADR_ZAM_NR_DOMU { get; set; }
        public string ADR_ZAM_NR_MIESZ { get; set; }
        public string ADR_ZAM_GMINA { get; set; }
        public string ADR_ZAM_WOJEWODZTWO { get; set; }
        public string ADR_KOR_KRAJ { get; set; }
        public string ADR_KOR_KOD_POCZ { get; set; }
        public string ADR_KOR_POCZ { get; set; }
        public string ADR_KOR_MSC { get; set; }
        public string ADR_KOR_ULICA { get; set; }
        public string ADR_KOR_NR_DOMU { get; set; }
        public string ADR_KOR_NR_MIESZ { get; set; }
        public string ADR_KOR_GMINA { get; set; }
        public string ADR_KOR_WOJEWODZTWO { get; set; }
        /// <summary>
        /// PRACA_ZDALNA is an int and defaults to 0 when unset.
        /// </summary>
        public int PRACA_ZDALNA { get; set; }
        public string PRZELOZONY { get; set; }
        }
    }
