using PrilaDex.Payroll.GUS.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.GUS.ApplicationLayer
{
    public partial class Z06Report : IZ06Report
    {

        /// <summary>
        /// Pobiera wartość ze słownika. W przypadku braku wartości dla wskazanego klucza, zwraca 0. 
        /// Metoda wykonuje również zaokrąglenie.
        /// </summary>
        private double GetRoundedValueFromDictionary(Dictionary<int, double> dict, int key)
        {
            // A missing key leaves result at 0, so absent rows read as zero rather than throwing.
            dict.TryGetValue(key, out double result);
            // Midpoints round away from zero, so a negative value rounds to the same magnitude as
            // its positive counterpart.
            return Math.Round(result, 3, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Pobiera wartość ze słownika. W przypadku braku wartości dla wskazanego klucza, zwraca 0.
        /// </summary>
        private int GetValueFromDictionary(Dictionary<int, int> dict, int key)
        {
            dict.TryGetValue(key, out int result);
            return result;
        }

        /// <summary>
        /// Metoda wypełnia słownik danymi pobranymi z kolekcji tabResult. key-Id, value-Value
        /// Dodatkowo w przypadku jakiejkolwiek utraty danych (Dictionary == null) zwrócona zostanie wartość domyślna dla typu.
        /// </summary>
        private Dictionary<int, double> GetDictionaryFromTabResultList(List<ITabResult> tabResult)
        {
            if (tabResult == null)
                return new Dictionary<int, double>();

            // ToDictionary throws if two rows share an Id, so row ids must be unique within
            // tabResult.
            var dict = tabResult.ToDictionary(x => x.Id, y => y.Value);

            if (dict == null)
                return new Dictionary<int, double>();

            return dict;
        }

        /// <summary>
        /// Metoda wypełnia słownik danymi pobranymi z kolekcji tabResult. 
        /// Dodatkowo w przypadku jakiejkolwiek utraty danych (Dictionary == null) zwrócona zostanie wartość domyślna dla typu.
        /// </summary>
        private Dictionary<int, double> GetDictionaryInThousand(List<ITabResult> tabResult)
        {
            if (tabResult == null)
                return new Dictionary<int, double>();

            // Values are rounded once here in thousands, e.g. 1234.5678 becomes 1.2345678 and is
            // stored as 1.235.
            var dict = tabResult.ToDictionary(x => x.Id, y => Math.Round(y.Value / 1000d, 3, MidpointRounding.AwayFromZero));

            if (dict == null)
                return new Dictionary<int, double>();

            return dict;
        }

        /// <summary>
        /// Metoda wypełnia słownik danymi pobranymi z kolekcji tabResult. 
        /// Dodatkowo w przypadku jakiejkolwiek utraty danych (Dictionary == null) zwrócona zostanie wartość domyślna dla typu.
        /// </summary>
        private Dictionary<int, int> GetDictionaryFromTabResultListInt(List<ITabResult> tabResult)
        {
            if (tabResult == null)
                return new Dictionary<int, int>();

            // The cast truncates toward zero instead of rounding, e.g. 2.9 becomes 2 and -2.9
            // becomes -2, so fractional parts are dropped. Duplicate Ids throw here as well.
            var dict = tabResult.ToDictionary(x => x.Id, y => (int)y.Value);

            if (dict == null)
                return new Dictionary<int, int>();

            return dict;
        }
    }
}
