/*
 * A report passed to ShowEzlaPasswordDialog, together with its password and a skip flag.
 */
namespace PrilaDex.Payroll.eZLA.Interfaces
{
    public interface IZusReportPassword
    {
        IZusReport ZusReport { get; set; }

        string Password { get; set; }

        bool SkipProcessing { get; set; }
    }
}
