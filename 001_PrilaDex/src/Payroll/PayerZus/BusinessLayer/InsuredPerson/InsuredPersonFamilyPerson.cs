/*
 * Holds one family member of an insured person, with names normalised through FormatName and the
 * shared-farm flag turned into the word "tak" or "nie" as it is stored. The owning person is
 * linked only by ID_InsuredPerson.
 */
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;
using System;
using PrilaDex.Payroll.ApplicationLayer;

namespace PrilaDex.Payroll.PayerZus.BusinessLayer.InsuredPerson
{
    public class InsuredPersonFamilyPerson : IInsuredPersonFamilyPerson
    {
        private string firstName;
        private string surname;
        private string inTheCommonFarm;

        public int ID_InsuredPerson { get; set; }

        public string FirstName
        {
            get
            {
                return firstName;
            }

            set
            {
                // FormatName is skipped for null, which is stored as null; Surname follows the
                // same rule.
                firstName = value != null ? value.FormatName() : null;
            }
        }

        public string Surname
        {
            get
            {
                return surname;
            }

            set
            {
                surname = value != null ? value.FormatName() : null;
            }
        }

        public string Pesel { get; set; }

        public string NIP { get; set; }

        public string TypeOfDocument { get; set; }

        public string SeriesNumberOfDocument { get; set; }

        public DateTime DateOfBirth { get; set; }

        public string DisabilityLevel { get; set; }

        public string Relationship { get; set; }

        public string InTheCommonFarm
        {
            get
            {
                return inTheCommonFarm;
            }

            // Only the exact, case-sensitive string "X" gives "tak"; null, empty, "x" or any other
            // text gives "nie", so the getter returns null only before the setter has ever run.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (string.Compare("X", value) == 0)
                    {
                        inTheCommonFarm = "tak";
                    }
                    else
                    {
                        inTheCommonFarm = "nie";
                    }
                }
                else
                {
                    inTheCommonFarm = "nie";
                }
            }
        }

        public DateTime DateObtainingHealthInsurance { get; set; }

        public DateTime DateLossHealthInsurance { get; set; }
    }
}
