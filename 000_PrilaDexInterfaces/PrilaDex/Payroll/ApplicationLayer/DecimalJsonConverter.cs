/*
 * Newtonsoft converter for decimal and decimal? members: reads numeric or string tokens with
 * invariant conversion and writes raw JSON numbers.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace PrilaDex.Payroll.ApplicationLayer
{
    /// <summary>
    /// Writes decimals as the request hash reads them: invariant, at most five decimals, no
    /// trailing zeros (12.50 gives 12.5).
    /// </summary>
    public class DecimalJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(decimal) || objectType == typeof(decimal?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null gives null, which only a decimal? target can take.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            return Convert.ToDecimal(reader.Value, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The value is written raw so it is not quoted; the format rounds past five places,
            // e.g. 1.234567 gives 1.23457.
            writer.WriteRawValue(((decimal)value).ToString("0.#####", CultureInfo.InvariantCulture));
        }
    }
}
