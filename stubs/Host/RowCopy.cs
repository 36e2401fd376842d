// Part of the host stand-ins: the copy of a stored row that a stand-in hands out or keeps, as a
// database does (the rows' entities hold only values).
using System.Reflection;

namespace Stubs.Host
{
    internal static class RowCopy
    {
        private static readonly MethodInfo Clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static T Copy<T>(T row)
        {
            return (T)Clone.Invoke(row, null);
        }
    }
}
