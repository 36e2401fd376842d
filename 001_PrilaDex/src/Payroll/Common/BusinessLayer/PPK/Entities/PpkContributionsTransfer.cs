/*
 * Records one transfer for a year and month, with a reference number, a double value, a document
 * id and audit fields. It is a property bag with no logic, exposed through
 * IPPKContributionsTransfer.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities
{
	public class PPKContributionsTransfer : IPPKContributionsTransfer
	{
        public int Id { get; set; }

        public int Year { get; set; }

        public int Month { get; set; }

        public string ReferenceNumber { get; set; }

        public double Value { get; set; }

        public int ModifiedBy { get; set; }

        public DateTime ModifiedDate { get; set; }

        public int IdDokumentu { get; set; }
    }
}
