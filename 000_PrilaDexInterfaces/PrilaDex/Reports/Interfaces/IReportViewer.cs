namespace PrilaDex.Reports.Interfaces
{
    /// <summary>
    /// The shell's report viewer: prints a report's data through its layout.
    /// </summary>
    public interface IReportViewer
    {
        void ShowForms(IParmetrsReport parameters);
    }
}
