using System.Globalization;

namespace PrilaDex.Payroll.ApplicationLayer
{
    public static class NameFormatExtensions
    {
        private static readonly TextInfo PolishText = new CultureInfo("pl-PL").TextInfo;

        /// <summary>
        /// Writes a name read in capitals with an initial capital per word, e.g. "NOWAK-KOWALSKA"
        /// gives "Nowak-Kowalska".
        /// </summary>
        public static string FormatName(this string value)
        {
            return PolishText.ToTitleCase(PolishText.ToLower(value));
        }
    }
}
