/*
 * Moves text into and out of SecureString: a string is copied character by character into a new
 * one, and a SecureString is marshalled to unmanaged memory, read back as a string, and that
 * memory zeroed.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace PrilaDex.Common.Tools
{
    /// <summary>
    /// Conversions between plain strings and SecureString.
    /// </summary>
    public static class SecureStringExtensions
    {
        public static SecureString ConvertToSecureString(this string value)
        {
            var result = new SecureString();
            // A null string gives an empty SecureString rather than an exception.
            foreach (char c in value ?? string.Empty)
            {
                result.AppendChar(c);
            }
            return result;
        }

        public static string ConvertToUnsecureString(this SecureString value)
        {
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}
