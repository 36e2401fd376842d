/*
 * Extension methods that turn objects into JSON and back with one fixed set of Newtonsoft
 * settings: the CustomNameResolver contract resolver, the DecimalJsonConverter, and null-valued
 * members left out. Each call builds its own settings, so the methods share no state.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.ApplicationLayer;
using System.Collections.Generic;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Extensions
{

    public static class JsonConvertExtensions
    {
        public static string SerializeEvlaRixObject(this object objectToSerialize)
        {


            var settings = new JsonSerializerSettings
            {
                ContractResolver = new CustomNameResolver(),
                NullValueHandling = NullValueHandling.Ignore,
                Converters = new List<JsonConverter> { new DecimalJsonConverter() }
            };
            return JsonConvert.SerializeObject(objectToSerialize, settings);

        }
        /// <summary>
        /// Uses the same settings as the overload above plus the caller's Formatting, so only the
        /// layout of the output changes.
        /// </summary>
        public static string SerializeEvlaRixObject(this object objectToSerialize, Formatting formatting)
        {


            var settings = new JsonSerializerSettings
            {
                ContractResolver = new CustomNameResolver(),
                NullValueHandling = NullValueHandling.Ignore,
                Converters = new List<JsonConverter> { new DecimalJsonConverter() },
                Formatting = formatting

            };
            return JsonConvert.SerializeObject(objectToSerialize, settings);

        }

        /// <summary>
        /// Reads JSON with the same settings the serializers use, so member names map the same way
        /// in both directions.
        /// </summary>
        public static T DeserializeEvlaRixObject<T>(this string objectToDeserialize)
        {
            var settings = new JsonSerializerSettings
            {
                ContractResolver = new CustomNameResolver(),
                NullValueHandling = NullValueHandling.Ignore,
                Converters = new List<JsonConverter> { new DecimalJsonConverter() }
            };

            return JsonConvert.DeserializeObject<T>(objectToDeserialize, settings);
        }


    }
}
