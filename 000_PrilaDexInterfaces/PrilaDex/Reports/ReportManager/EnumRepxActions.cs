namespace PrilaDex.Reports.ReportManager
{
    /// <summary>
    /// What is done with a report's layout (.repx); the viewer gets it as its mode.
    /// </summary>
    public enum EnumRepxActions
    {
        Preview,
        Print,
        Design
    }
}
