/*
 * Holds an insured person's insurance registration: the insurance code, pension and disability
 * markers, flags for each insurance branch, and a start date with an optional end date.
 */
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;
using System;

namespace PrilaDex.Payroll.PayerZus.BusinessLayer.InsuredPerson
{
    public class InsuredPersonInsure : IInsuredPersonInsure
    {
        private string insuranceCode;

        public int ID_InsuredPerson { get; set; }

        public string InsuranceCode
        {
            get
            {
                return insuranceCode;
            }

            // Parsing drops leading zeros, so "0110" is stored as "110"; text that is not an
            // integer makes int.Parse throw, and null or empty leaves the previous value in place.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    insuranceCode = int.Parse(value).ToString();
                }
            }
        }

        public string TightToPension { get; set; }

        public string DisabilityLevel { get; set; }

        public string PensionInsurance { get; set; }

        public string DisabilityInsurance { get; set; }

        public string SicknessInsurance { get; set; }

        public string AccidentInsurance { get; set; }

        public string HealthInsurance { get; set; }

        public DateTime InsuranceStartDate { get; set; }

        public DateTime? InsuranceEndDate { get; set; }
    }
}
