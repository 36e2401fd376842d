/*
 * A row linking a correction (IdCorrection) to an original contribution (IdOryginalContribution)
 * for an employee, with the four corrected amounts and audit fields. The constructor sets
 * CorectionSent to 0, which is also its default.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities
{
    public class PpkContributionCorrectionAccount : IPpkContributionCorrectionAccount
    {
        public PpkContributionCorrectionAccount()
        {
            CorectionSent = 0;
        }

        public int Id { get; set; }
        public int IdCorrection { get; set; }
        public int IdOryginalContribution { get; set; }
        /// <summary>
        /// An int rather than a bool; the code here only ever sets it to 0.
        /// </summary>
        public int CorectionSent { get; set; }
        public int EmployeeId { get; set; }
        public DateTime DateCorrection { get; set; }
        public double WPL_Podst_Prac { get; set; }
        public double WPL_Podst_Firma { get; set; }
        public double WPL_Dod_Prac { get; set; }
        public double WPL_Dod_Firma { get; set; }
        public int ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}
