namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// Information about the running payroll program that the shell hands in.
    /// </summary>
    public interface IKDApplicationInfo
    {
        /// <summary>
        /// Whether the program runs inside the maker's own domain (its staff may pick the test
        /// servers).
        /// </summary>
        bool IsDomainSage { get; }
    }
}
