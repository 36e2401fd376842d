/*
 * Links one correction (IdCorrection) to one original contribution (IdOryginalContribution) for an
 * employee and date, with the four WPL_ amounts and CorectionSent held as an int.
 */
using System;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IPpkContributionCorrectionAccount
    {
        double WPL_Dod_Firma { get; set; }

        double WPL_Dod_Prac { get; set; }

        double WPL_Podst_Firma { get; set; }

        double WPL_Podst_Prac { get; set; }

        int CorectionSent { get; set; }

        DateTime DateCorrection { get; set; }

        int EmployeeId { get; set; }

        int IdCorrection { get; set; }

        int IdOryginalContribution { get; set; }
    }
}
