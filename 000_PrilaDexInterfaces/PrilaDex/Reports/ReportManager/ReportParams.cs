namespace PrilaDex.Reports.ReportManager
{
    /// <summary>
    /// The parameters of the program event that asked for a report.
    /// </summary>
    public class ReportParams
    {
    }
}
