using System;

namespace Lorvomex.Common.Licencing
{
    /// <summary>
    /// The program's online licence as the shell knows it.
    /// </summary>
    public static class FOnlineLicencing
    {
        /// <summary>
        /// Set by the shell: whether the program runs on a demo licence.
        /// </summary>
        public static Func<bool> IsDemoLicence { get; set; }

        /// <summary>
        /// Whether the program runs on a demo licence; false when the shell has not said, or
        /// asking fails.
        /// </summary>
        public static bool IsDemoLicenceSafe()
        {
            try
            {
                return IsDemoLicence?.Invoke() ?? false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
