using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace PrilaDex.Payroll.ApplicationLayer
{
    /// <summary>
    /// Turns text into plain Latin letters, e.g. for identifiers.
    /// </summary>
    public static class Diactrics
    {
        /// <summary>
        /// Replaces letters with diacritics by their base letters ("ł" gives "l"); with
        /// replaceInvalid, every match of invalidCharsPattern then becomes replacement.
        /// </summary>
        public static string ReplaceDiacritics(string text, bool replaceInvalid, string replacement, string invalidCharsPattern)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var builder = new StringBuilder();
            foreach (char c in text.Replace('ł', 'l').Replace('Ł', 'L').Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    builder.Append(c);
                }
            }

            string result = builder.ToString().Normalize(NormalizationForm.FormC);
            return replaceInvalid ? Regex.Replace(result, invalidCharsPattern, replacement) : result;
        }
    }
}
