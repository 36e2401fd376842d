namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// Tells whether the program runs in administration mode (no company work: modules do not
    /// start their services).
    /// </summary>
    public static class AllowRunAdministrationMode
    {
        public static bool IsActive { get; set; }
    }
}
