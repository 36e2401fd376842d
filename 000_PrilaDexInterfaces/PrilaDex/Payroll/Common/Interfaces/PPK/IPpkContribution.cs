/*
 * One employee's PPK contribution for a month and year: the pay base, four rates, the monthly
 * payment, its XML form, status, document and period ids, and who changed it last and when.
 */
using System;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IPpkContribution
    {
        string ContributionXml { get; set; }

        int EmployeeId { get; set; }

        int Id { get; set; }

        int IdDocument { get; set; }

        int IdOkresu { get; set; }

        /// <summary>
        /// Month and Year are plain ints; nothing in the type limits their range.
        /// </summary>
        int Month { get; set; }

        double PodstawaWynagrodzenia { get; set; }

        double Proc_WPL_Dod_Firma { get; set; }

        double Proc_WPL_Dod_Prac { get; set; }

        double Proc_WPL_Podst_Firma { get; set; }

        double Proc_WPL_Podst_Prac { get; set; }

        ContributionStatusType Status { get; set; }

        double WplataMiesieczna { get; set; }

        int Year { get; set; }

        int ModifiedBy { get; set; }

        DateTime ModifiedDate { get; set; }
    }
}
