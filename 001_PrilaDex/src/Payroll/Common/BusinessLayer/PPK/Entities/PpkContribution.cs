/*
 * An entity for one employee's contribution in a given Year, Month and IdOkresu. It holds
 * ContributionXml, a ContributionStatusType status, two amounts, four Proc_WPL_ values, a document
 * id and who modified it and when.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities
{
    public class PpkContribution : IPpkContribution
    {
        /// <summary>
        /// Sets PodstawaWynagrodzenia, WplataMiesieczna and the four Proc_WPL_ values to zero. The
        /// other fields keep their type defaults, so Status holds the enum's zero value and
        /// ContributionXml is null.
        /// </summary>
        public PpkContribution()
        {
            this.PodstawaWynagrodzenia = 0;
            this.WplataMiesieczna = 0;
            this.Proc_WPL_Podst_Prac = 0;
            this.Proc_WPL_Podst_Firma = 0;
            this.Proc_WPL_Dod_Prac = 0;
            this.Proc_WPL_Dod_Firma = 0;
        }
        public int Id { get; set; }

        public int IdOkresu { get; set; }

        public int EmployeeId { get; set; }

        public int Year { get; set; }

        public int Month { get; set; }

        public string ContributionXml { get; set; }

        public ContributionStatusType Status { get; set; }

        public double PodstawaWynagrodzenia { get; set; }

        public double WplataMiesieczna { get; set; }

        public double Proc_WPL_Podst_Prac { get; set; }

        public double Proc_WPL_Podst_Firma { get; set; }

        public double Proc_WPL_Dod_Prac { get; set; }

        public double Proc_WPL_Dod_Firma { get; set; }

        public int ModifiedBy { get; set; }

        public DateTime ModifiedDate { get; set; }

        public int IdDocument { get; set; }
    }
}
