/*
 * Carries a participant's changed personal details: name, sex, citizenship, identity document and
 * birth date, on top of the identifiers inherited from ParticipantIDPPK. It also nests a
 * NewEmployeeData under Data. There is no constructor logic, so the caller sets every field.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK.API;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
    public class ChangedEmployeeData : ParticipantIDPPK
    {
        public string Name { get; set; }
        public string SecondName { get; set; }
        public string Surname { get; set; }
        public string Sex { get; set; }
        public string CitizenshipCountryCode { get; set; }
        public string PESEL { get; set; }
        public string IdentityDocumentNumber { get; set; }
        public string IdentityDocumentType { get; set; }
        /// <summary>
        /// Nullable, so an absent birth date stays null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? BirthDate { get; set; }
        public NewEmployeeData Data { get; set; }
    }
}
