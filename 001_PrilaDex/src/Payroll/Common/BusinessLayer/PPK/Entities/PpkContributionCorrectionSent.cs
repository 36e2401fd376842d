/*
 * Stores a sent correction as XML text against a contribution and employee, with its date and
 * audit fields. The constructor sets Id to 0, which is also the int default.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities
{
	public class PpkContributionCorrectionSent : IPpkContributionCorrectionSent
	{
		public PpkContributionCorrectionSent()
		{
			Id = 0;
		}

		public int Id { get; set; }
		public int IdContribution { get; set; }
		public int EmployeeId { get; set; }
		public DateTime Date { get; set; }
		public string CorrectionXml { get; set; }
		public int ModifiedBy { get; set; }
		public DateTime ModifiedDate { get; set; }
	}
}
