using System;
using Newtonsoft.Json;

namespace PrilaDex.Payroll.BusinessLayer
{
    /// <summary>
    /// Reads an interface-typed member (or an array of it) as the concrete class T; writes it as it is.
    /// </summary>
    public class JsonTypeConverter<T> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType.IsAssignableFrom(typeof(T)) || (objectType.IsArray && objectType.GetElementType().IsAssignableFrom(typeof(T)));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            if (objectType.IsArray)
            {
                // T may itself be the array type (JsonTypeConverter<Holiday[]>).
                Array items = typeof(T).IsArray ? (Array)(object)serializer.Deserialize<T>(reader) : serializer.Deserialize<T[]>(reader);
                var result = Array.CreateInstance(objectType.GetElementType(), items.Length);
                Array.Copy(items, result, items.Length);
                return result;
            }
            return serializer.Deserialize<T>(reader);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
    }
}
