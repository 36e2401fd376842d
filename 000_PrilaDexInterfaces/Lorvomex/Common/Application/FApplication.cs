namespace Lorvomex.Common.Application
{
    /// <summary>
    /// State of the shell application.
    /// </summary>
    public static class FApplication
    {
        public static ApplicationState State { get; set; }
    }
}
