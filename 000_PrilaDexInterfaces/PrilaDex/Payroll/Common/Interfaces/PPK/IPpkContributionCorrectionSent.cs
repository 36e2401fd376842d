/*
 * Pairs an employee id with the XML text of a sent correction.
 */
namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IPpkContributionCorrectionSent
    {
        int EmployeeId { get; set; }

        string CorrectionXml { get; set; }
    }
}
