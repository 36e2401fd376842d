/*
 * A contribution correction row for one employee and period. New rows start with StatusAccounted
 * set to NotYet. When built from a SKLADKA, it keeps only the non-positive amounts, and
 * DateCorrection is left for the caller.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities
{
	public class PpkContributionCorrection : IPpkContributionCorrection
	{
		public PpkContributionCorrection()
		{
			StatusAccounted = ContributionStatusType.NotYet;
		}

		public PpkContributionCorrection(SKLADKA contribution) : this()
		{
			EmployeeId = contribution.ID_KIP;
			// Each amount keeps only zero or negative values, and positives become 0. For example,
			// FIR_WAR_DOD 12.5 gives 0, while -12.5 stays -12.5.
			WPL_Dod_Firma = contribution.FIR_WAR_DOD > 0 ? 0 : contribution.FIR_WAR_DOD;
			WPL_Dod_Prac = contribution.UCZ_WAR_DOD > 0 ? 0 : contribution.UCZ_WAR_DOD;
			WPL_Podst_Firma = contribution.FIR_WAR_POD > 0 ? 0 : contribution.FIR_WAR_POD;
			WPL_Podst_Prac = contribution.UCZ_WAR_POD > 0 ? 0 : contribution.UCZ_WAR_POD;
			IdOkresu = contribution.IdOkresu;
		}

		public int Id { get; set; }

		public int IdOkresu { get; set; }

		public int EmployeeId { get; set; }

		public DateTime DateCorrection { get; set; }

		public double WPL_Podst_Prac { get; set; }

		public double WPL_Podst_Firma { get; set; }

		public double WPL_Dod_Prac { get; set; }

		public double WPL_Dod_Firma { get; set; }

		public ContributionStatusType StatusAccounted { get; set; }

		public int ModifiedBy { get; set; }

		public DateTime ModifiedDate { get; set; }
	}
}
