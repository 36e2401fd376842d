// Stand-in for Json.NET Schema (its package is not to be used here): a schema read from JSON text
// that checks the "type", "properties" and "required" keywords and ignores the others.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Newtonsoft.Json.Schema
{
    public class JSchema
    {
        private JObject schema;

        public static JSchema Parse(string json)
        {
            return new JSchema { schema = JObject.Parse(json) };
        }

        internal bool Validate(JToken token)
        {
            return Validate(schema, token);
        }

        private static bool Validate(JObject schema, JToken token)
        {
            var type = schema["type"];
            if (type != null && !type.Values<string>().DefaultIfEmpty(type.Type == JTokenType.String ? (string)type : null).Any(t => IsOfType(token, t)))
            {
                return false;
            }
            var obj = token as JObject;
            if (obj == null)
            {
                return true;
            }
            var required = schema["required"] as JArray;
            if (required != null && required.Any(r => obj.Property((string)r) == null))
            {
                return false;
            }
            var properties = schema["properties"] as JObject;
            // A subschema that is not an object, such as false, is skipped here and so accepts
            // anything, unlike Json.NET Schema, where false rejects the property.
            return properties == null || properties.Properties().All(p => obj[p.Name] == null || !(p.Value is JObject) || Validate((JObject)p.Value, obj[p.Name]));
        }

        private static bool IsOfType(JToken token, string type)
        {
            switch (type)
            {
                case "object": return token.Type == JTokenType.Object;
                case "array": return token.Type == JTokenType.Array;
                case "string": return token.Type == JTokenType.String;
                case "integer": return token.Type == JTokenType.Integer;
                case "number": return token.Type == JTokenType.Integer || token.Type == JTokenType.Float;
                case "boolean": return token.Type == JTokenType.Boolean;
                case "null": return token.Type == JTokenType.Null;
                // An unknown type name lets any value pass here, whereas Json.NET Schema rejects
                // it when parsing.
                default: return true;
            }
        }
    }
}
