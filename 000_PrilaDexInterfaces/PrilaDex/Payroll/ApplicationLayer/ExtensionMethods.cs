using System;
using System.Reflection;
using PrilaDex.Payroll.Interfaces.Attributes;

namespace PrilaDex.Payroll.ApplicationLayer
{
    /// <summary>
    /// Reads attributes of methods and enum values.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// The value selected from the TAttribute declared on the public instance method of the
        /// object's runtime type (an override that does not declare it has none), else defaultValue.
        /// </summary>
        public static TValue GetMethodAttributeValue<TAttribute, TValue>(this object o, string methodName, Func<TAttribute, TValue> valueSelector, TValue defaultValue)
            where TAttribute : Attribute
        {
            var method = o?.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
            var attribute = method?.GetCustomAttribute<TAttribute>(false);
            return attribute != null ? valueSelector(attribute) : defaultValue;
        }

        /// <summary>
        /// The OptionalPpkItemAttribute on the enum value, or null.
        /// </summary>
        public static OptionalPpkItemAttribute GetOptionalPpkItemFromAttribute(this Enum value)
        {
            return value.GetType().GetField(value.ToString())?.GetCustomAttribute<OptionalPpkItemAttribute>(false);
        }
    }
}
