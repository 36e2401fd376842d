/*
 * Holds an insured person's additional data and normalises text as it is stored: names go through
 * FormatName, nationality is lower-cased and the NFZ code is cut at its first 'R'. Because the
 * setters do the work, the getters return the stored form, and a null input stays null in each
 * case.
 */
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;
using PrilaDex.Payroll.ApplicationLayer;
using System;

namespace PrilaDex.Payroll.PayerZus.BusinessLayer.InsuredPerson
{
    public class InsuredPersonAdditionalData : IInsuredPersonAdditionalData
    {
        private string secondName;
        private string familyName;
        private string nationality;
        private string codeOfNFZ;

        public int ID_InsuredPerson { get; set; }

        public string CodeOfNFZ
        {
            get
            {
                return codeOfNFZ;
            }

            set
            {
                // Keeps the text before the first 'R', e.g. "07R" gives "07"; a value without 'R'
                // is stored as given.
                codeOfNFZ = value != null && value.IndexOf('R') >= 0 ? value.Substring(0, value.IndexOf('R')) : value;
            }
        }

        public string Nationality
        {
            get
            {
                return nationality;
            }

            set
            {
                // Lower-cased with the current culture; null passes through as null.
                nationality = value?.ToLower();
            }
        }

        public DateTime DateOfDeath { get; set; }

        public string SecondName
        {
            get
            {
                return secondName;
            }

            set
            {
                // The null check keeps FormatName from being called on null; FamilyName follows
                // the same rule.
                secondName = value != null ? value.FormatName() : null;
            }
        }

        public string FamilyName
        {
            get
            {
                return familyName;
            }

            set
            {
                familyName = value != null ? value.FormatName() : null;
            }
        }

        public string Sex { get; set; }
    }
}
