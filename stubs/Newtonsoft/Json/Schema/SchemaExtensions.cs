// Stand-in for Json.NET Schema (its package is not to be used here): validating a JSON value.
using Newtonsoft.Json.Linq;

namespace Newtonsoft.Json.Schema
{
    public static class SchemaExtensions
    {
        public static bool IsValid(this JToken source, JSchema schema)
        {
            return schema.Validate(source);
        }
    }
}
