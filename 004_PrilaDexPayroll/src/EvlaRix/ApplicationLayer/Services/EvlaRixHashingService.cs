using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    /// <summary>
    /// Flattens an object into the string from which request hashes are built. The output depends
    /// on property order and on value formatting, so any change here changes every hash produced.
    /// </summary>
    public class EvlaRixHashingService
    {
        /// <summary>
        /// Simple values are written directly; everything else is flattened recursively.
        /// Nullable&lt;T&gt; counts as simple when T does.
        /// </summary>
        public static bool IsSimple(Type type)
        {
            // Sprawdzamy czy jest to nullable
            if (type == null)
            {
                return false;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                return IsSimple(type.GetGenericArguments()[0]);
            }

            // Typ prymitywny lub value jak enum
            // bool, byte, char, decimal, double, float, int, long, sbyte, short, uint, ulong, ushort
            return (type.IsPrimitive ||
                    type.IsEnum ||
                    type.Equals(typeof(string)) || // jest specjalnym stringiem
                    type.Equals(typeof(DateTime)) ||
                    type.Equals(typeof(decimal)));
        }

        /// <summary>
        /// Metoda odpowiedzialna za tworzenie stringa poprzez połaczebie wszystkich wartości z klasy przekazanej jako parametr. Metoda jest używana do tworzenia HASH'a.
        /// </summary>
        /// <param name="objectToString">Klasa zawierająca wartości które mają być przekomponowane na stringa po spłaszczeniu klasy do słownika.</param>
        /// <returns>Zwraca stringa przekomponowanego z args, jako jeden string połączony literą "|" na koncu wpisu.</returns>
        public static string GenerateStringFromObject(object objectToString)
        {
            // Sprawdzenie czy obiekt jest z działu nie jest nullem
            if (objectToString == null)
            {
                return string.Empty;
            }
            // Sprawdzenie czy obiekt jest typem z kolekcji.
            IEnumerable<object> ienum = objectToString as IEnumerable<object>;
            if (ienum != null)
            {
                // jezeli obiekt jest z kolekcji, trzeba uzyskać wartość dla każdego elmentu z listy i poączyc je ze sobą.
                var returnValues = new StringBuilder();

                foreach (var value in ienum)
                {
                    var objDict = DictionaryFromType(value);
                    returnValues.Append(GetStringFromDictionary(objDict));
                }

                return returnValues.ToString();
            }

            // Sprawdzenie czy obiekt jest pojedynczym obiektem.
            Dictionary<string, object> objDictionary = DictionaryFromType(objectToString);
            return GetStringFromDictionary(objDictionary);
        }

        /// <summary>
        /// Metoda odpowiedzialna za zbudowane stringa z wartość obecnych w słowniku.
        /// </summary>
        /// <param name="dictToString">słownik wpisów z których zostanie utowrzony string.</param>
        /// <returns>Zwraca stringa przekomponowanego z args, jako jeden string połączony literą "|" na koncu wpisu.</returns>
        public static string GetStringFromDictionary(Dictionary<string, object> dictToString)
        {
            if ((dictToString == null) || (dictToString?.Count == 0))
            {
                return string.Empty;
            }

            // Nested dictionaries are flattened depth-first, relying on values coming out in the
            // order they were added. Every value already ends in "|", so they are joined with no
            // separator.
            var recurentValues = dictToString.Values.Select(x =>
            {
                if (!IsSimple(x.GetType()))
                {
                    return GetStringFromDictionary(x as Dictionary<string, object>);
                }

                return x;
            });

            return string.Join("", recurentValues);
        }

        /// <summary>
        /// Metoda odpowiedzialna za przekonwertowanie przekazanej klasy na  <see cref="Dictionary{TKey, TValue}"/> z poziomie 1 z wartościami podanymi w sposób bezpośredni.
        /// Jeżeli w klasie jest więcej zleżności jest ona spłaszczana w sposób rekurecyjny do słownika o jednym poziomie.  
        /// </summary>
        /// <param name="objectToDict">Klasa która zostanie przekonwertowana na słownik.</param>
        /// <returns>Zwraca <see cref="Dictionary{TKey, TValue}"/> z wpisami pochodzącymi z <see cref="objectToDict"/>.</returns>
        public static Dictionary<string, object> DictionaryFromType(object objectToDict)
        {
            // Null and an empty collection both give an empty dictionary.
            if ((objectToDict == null) || ((objectToDict is IEnumerable<object> z) && (z.Count() == 0)))
            {
                return new Dictionary<string, object>();
            }
            var dictionary = new Dictionary<string, object>();

            // Pobranie właściwości z przekazanej klasy.
            var props = objectToDict.GetType().GetProperties();

            // zabranie rzeczy oznaczonych jako czytane i sortowanie po nazwach.
            foreach (var propInfo in props.Where(x => x.CanRead && x.GetIndexParameters().Length == 0).OrderBy(x => x.Name))
            {
                // first save all base types in object to string
                if (IsSimple(propInfo.PropertyType))
                {
                    // add to dictionary all base types only if they are not null or empty in source class
                    // get object for base type
                    var objValue = propInfo.GetValue(objectToDict);
                    // Null and empty values are left out entirely, so a null field and an empty
                    // string give the same output.
                    if ((objValue != null) && (!string.IsNullOrEmpty(objValue.ToString())))
                    {
                        // add base object to dictionary with it's property.
                        if (objValue is decimal || objValue is float || objValue is double)
                        {
                            // Fractions use the invariant culture, at most five decimals and no
                            // trailing zeros: 12.50m becomes "12.5|", 3m becomes "3|", and
                            // 0.1234567 becomes "0.12346|".
                            dictionary.Add(propInfo.Name, FormattableString.Invariant($"{objValue:0.#####}|"));
                        }
                        else if (objValue is bool)
                        {
                            // Booleans are written as "true|" or "false|" rather than .NET's
                            // "True" and "False".
                            dictionary.Add(propInfo.Name, FormattableString.Invariant($"{objValue.ToString().ToLower()}|"));
                        }
                        else
                        {
                            dictionary.Add(propInfo.Name, FormattableString.Invariant($"{objValue}|"));
                        }
                    }
                }
                // wykrycie typu tablicowego.
                else if (propInfo.PropertyType.IsArray)
                {
                    // Patrzymy czy tabela jest jedno lub wiero wymiarowa
                    int rankArray = propInfo.PropertyType.GetArrayRank();
                    // pobranie obiektu z danego pola.
                    var objectArray = propInfo.GetValue(objectToDict);
                    var objArray = objectArray as Array;
                    // In a one-dimensional array, nested arrays and simple items are appended to
                    // one "|"-terminated string, and empty items are dropped. A single complex
                    // element switches the property to one dictionary entry per complex element,
                    // and the string part is then discarded.
                    if (rankArray == 1)
                    {
                        int arrayLength = objArray?.GetLength(0) ?? 0;
                        if (arrayLength > 0)
                        {
                            var stringBuilder = new StringBuilder();
                            bool isArray = false;
                            for (int i = 0; i < arrayLength; i++)
                            {
                                var ob = objArray.GetValue(i);
                                // Rozpoznanie czy dany element z tablicy jest typem tablicowym.
                                if (ob?.GetType().IsArray == true)
                                {
                                    IEnumerable<object> values = ((System.Collections.IEnumerable)ob).Cast<object>();

                                    // zabranie wartości nie pustych ze sring'a
                                    var notEmptyStringList = values.Where(p => !string.IsNullOrEmpty(p.ToString()));

                                    // przekomponowanie w strign
                                    string mergeValues = string.Join("|", notEmptyStringList.Select(p => p.ToString()).ToArray());

                                    stringBuilder.Append(mergeValues + "|");
                                }
                                // wykrycie że typ nie może zostać przekonwertowany na stringa
                                else if (ob != null && !IsSimple(ob.GetType()))
                                {
                                    var keyName = propInfo.Name;
                                    // Each complex element gets its own key: the property name,
                                    // then with "1" appended as often as needed, giving Items,
                                    // Items1, Items11.
                                    while (dictionary.ContainsKey(keyName))
                                    {
                                        keyName += "1";
                                    }

                                    dictionary.Add(keyName, DictionaryFromType(ob));
                                    isArray = true;
                                }
                                // proba inegracji wartości 
                                else if (!string.IsNullOrEmpty(ob?.ToString()))
                                {
                                    // wartości pojedyncze dodawane są na stringa.
                                    stringBuilder.Append(string.Format("{0}|", ob));
                                }
                            }
                            if (!isArray)
                            {
                                var arrayString = stringBuilder.ToString();
                                if (!string.IsNullOrEmpty(arrayString) || arrayString?.Equals("|") == false)
                                {
                                    dictionary.Add(propInfo.Name, stringBuilder.ToString());
                                }
                            }
                        }
                    } else if(rankArray == 2 && objArray != null)
                    {
                        // Następnym krokiem jest grupowanie elementów na poszczególne kolumny tabeli.
                        // i komponowanie wartośći w kolumny. 
                        var groupElement = string.Join("|", objArray.OfType<object>().Select((val,index) => new { val, index })
                                                                            .GroupBy(x => (int)(x.index / objArray.GetLength(1)), 
                                                                                     x  => x.val,
                                                                                     (i,ints) => string.Join("|",ints.Where(p => !string.IsNullOrEmpty(p.ToString()))) ?? ""));
                        // groupElement holds the array row by row. Items within a row are joined
                        // with "|", rows are joined with "|", and empty items are dropped:
                        // {{1,2},{3,4}} gives "1|2|3|4", with no trailing "|".
                        if (!string.IsNullOrEmpty(groupElement) || groupElement?.Equals("|") == false)
                        {
                            dictionary.Add(propInfo.Name, groupElement);
                        }
                    }
                }
                else
                {
                    var objectProp = propInfo.GetValue(objectToDict);
                    // Any other property becomes a nested dictionary. A null value gives an empty
                    // dictionary, which adds nothing to the string.
                    dictionary.Add(propInfo.Name, DictionaryFromType(objectProp));
                }
            }
            return dictionary;
        }
    }
}
