using System;
using System.Linq;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.BankingInfos
{
    /// <summary>
    /// Checks of bank account numbers.
    /// </summary>
    public static class FBankingInfos
    {
        /// <summary>
        /// Checks that the number is a Polish NRB: 26 digits (spaces and dashes ignored, an optional
        /// "PL" before them) whose IBAN check sum is right.
        /// </summary>
        public static CResult ValidateAccountIsNRB(string account)
        {
            var result = new CResult("FBankingInfos.ValidateAccountIsNRB");
            var digits = new string((account ?? string.Empty).Where(c => c != ' ' && c != '-').ToArray());
            if (digits.StartsWith("PL", StringComparison.OrdinalIgnoreCase))
            {
                digits = digits.Substring(2);
            }

            string error = null;
            if (digits.Length != 26 || !digits.All(char.IsDigit))
            {
                error = "Numer rachunku NRB musi mieć 26 cyfr.";
            }
            else if ((digits.Substring(2) + "2521" + digits.Substring(0, 2)).Aggregate(0, (rest, c) => (rest * 10 + c - '0') % 97) != 1)
            {
                error = "Numer rachunku NRB ma błędną sumę kontrolną.";
            }

            if (error != null)
            {
                result.Add(new FormatException(error));
                result.UsersInfos.Add(error);
            }

            return result;
        }
    }
}
