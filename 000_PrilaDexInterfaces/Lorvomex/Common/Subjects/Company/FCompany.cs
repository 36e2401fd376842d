using System;

namespace Lorvomex.Common.Subjects.Company
{
    /// <summary>
    /// Access to the current company's data, which the shell provides through Source.
    /// </summary>
    public static class FCompany
    {
        /// <summary>
        /// Set by the shell; returns the current company or null when none is open.
        /// </summary>
        public static Func<Company> Source { get; set; }

        public static CompanyResult GetCompany(out Company company)
        {
            company = Source?.Invoke();
            return new CompanyResult(company != null);
        }

        /// <summary>
        /// The current company's name and shortcut; both empty when no company is open.
        /// </summary>
        public static void GetCompanyNameAndShortcut(out string name, out string shortcut)
        {
            var company = Source?.Invoke();
            name = company?.Name ?? string.Empty;
            shortcut = company?.Shortcut ?? string.Empty;
        }
    }
}
