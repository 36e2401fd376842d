using System.Text.RegularExpressions;

namespace PrilaDex.Payroll.ApplicationLayer
{
    /// <summary>
    /// Checks of texts the user types in.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Whether the text is one e-mail address (local part, @, domain with a dot).
        /// </summary>
        public static bool isValidEmail(this string email)
        {
            return !string.IsNullOrWhiteSpace(email) && Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
