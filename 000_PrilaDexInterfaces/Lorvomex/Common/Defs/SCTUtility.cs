using System;
using System.Linq;

namespace Lorvomex.Common.Defs
{
    public static class SCTUtility
    {
        /// <summary>
        /// Throws when the result failed, with its first error inside.
        /// </summary>
        public static void Verify(IResult result)
        {
            if (result != null && !result.Succeeded)
            {
                var cResult = result as CResult;
                throw new InvalidOperationException(cResult?.Operation, cResult?.Errors.FirstOrDefault());
            }
        }

        /// <summary>
        /// string.Format with the invariant culture.
        /// </summary>
        public static string FormatString(string format, params object[] args)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args);
        }
    }
}
