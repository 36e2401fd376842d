/*
 * Makes random 12-character passwords for the default rules. It takes one character each from the
 * capital, small, digit and special sets, fills the rest from all four sets, then shuffles. Every
 * character comes from a cryptographic generator through Next. The sets leave out I, O, l, 0 and
 * 1.
 */
using System.Security.Cryptography;
using System.Text;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// The default password rules: 12 characters with a capital and a small letter, a digit and a
    /// special character.
    /// </summary>
    public class DefaultPasswordPolicy
    {
        private const string Upper = "ABCDEFGHJKLMNPQRSTUVWXYZ";
        private const string Lower = "abcdefghijkmnopqrstuvwxyz";
        private const string Digits = "23456789";
        private const string Special = "!@#$%&*?";
        private const int Length = 12;

        public string GenerateRandomPassword()
        {
            var all = Upper + Lower + Digits + Special;
            var password = new StringBuilder();
            // The generator is disposed once the password is built, so Pick and Next must only be
            // called inside this block.
            using (var random = new RNGCryptoServiceProvider())
            {
                // The first four characters ensure each of the four sets appears at least once,
                // whatever the filler below draws.
                password.Append(Pick(random, Upper)).Append(Pick(random, Lower)).Append(Pick(random, Digits)).Append(Pick(random, Special));
                while (password.Length < Length)
                {
                    password.Append(Pick(random, all));
                }
                // This is a Fisher–Yates shuffle. Without it, the guaranteed capital, small, digit
                // and special characters would always be the first four.
                for (var i = password.Length - 1; i > 0; i--)
                {
                    var j = Next(random, i + 1);
                    var c = password[i];
                    password[i] = password[j];
                    password[j] = c;
                }
            }
            return password.ToString();
        }

        private static char Pick(RandomNumberGenerator random, string chars)
        {
            return chars[Next(random, chars.Length)];
        }

        /// <summary>
        /// Returns a value from 0 to max - 1: four random bytes are read as an unsigned integer and
        /// reduced modulo max. For example, a max of 12 gives 0 to 11.
        /// </summary>
        private static int Next(RandomNumberGenerator random, int max)
        {
            var bytes = new byte[4];
            random.GetBytes(bytes);
            return (int)(System.BitConverter.ToUInt32(bytes, 0) % (uint)max);
        }
    }
}
