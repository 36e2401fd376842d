/*
 * Holds one stored file as XML text, with its document date, a FileStatusType status and audit
 * fields. It also carries an API-mode flag, an assembly-details string and an institution name,
 * and has no logic.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities
{
	public class PpkFile : IPpkFile
	{
		public int Id { get; set; }
		public DateTime DateOfDocument { get; set; }
		public FileStatusType Status { get; set; }
		public string FileXml { get; set; }
		public int ModifiedBy { get; set; }
		public DateTime ModifiedDate { get; set; }

		public bool IsApiMode { get; set; }
		public string ApiModeAssemblyDetails { get; set; }
		public string InstitutionName { get; set; }
	}
}
