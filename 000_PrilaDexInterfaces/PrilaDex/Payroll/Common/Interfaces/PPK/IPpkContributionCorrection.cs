/*
 * A contribution correction record: ids for itself, the employee and the period (IdOkresu), the
 * correction date, its accounting status and four WPL_ amounts held as double.
 */
using System;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IPpkContributionCorrection
    {
        DateTime DateCorrection { get; set; }

        int EmployeeId { get; set; }

        int Id { get; set; }

        int IdOkresu { get; set; }

        ContributionStatusType StatusAccounted { get; set; }

        double WPL_Dod_Firma { get; set; }

        double WPL_Dod_Prac { get; set; }

        double WPL_Podst_Firma { get; set; }

        double WPL_Podst_Prac { get; set; }
    }
}
