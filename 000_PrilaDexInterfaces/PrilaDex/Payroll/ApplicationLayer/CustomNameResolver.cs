/*
 * Renames JSON properties during Newtonsoft serialization: each property carrying
 * JsonPropertyCustomNameAttribute gets the Name of the JsonPropertyNameAttribute found on its
 * declared type, which may be inherited from a base class.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using PrilaDex.Payroll.BusinessLayer.Attributes;

namespace PrilaDex.Payroll.ApplicationLayer
{
    /// <summary>
    /// Names a property marked JsonPropertyCustomName after the JsonPropertyName of its type (or
    /// element type); other properties keep their names.
    /// </summary>
    public class CustomNameResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            if (member.GetCustomAttribute<JsonPropertyCustomNameAttribute>() != null)
            {
                Type type = property.PropertyType;
                // An array property takes the name from its element type, but a List<T> is not
                // unwrapped, so the lookup happens on List<T> itself.
                type = type.IsArray ? type.GetElementType() : type;
                string name = type.GetCustomAttribute<JsonPropertyNameAttribute>(true)?.Name;
                // With no type attribute, or an empty Name, the name chosen by the base resolver
                // stays.
                if (!string.IsNullOrEmpty(name))
                {
                    property.PropertyName = name;
                }
            }

            return property;
        }
    }
}
