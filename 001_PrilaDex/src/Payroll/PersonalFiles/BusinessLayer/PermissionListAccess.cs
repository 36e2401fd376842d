/*
 * Maps permission level keys to the Polish labels shown for them; the empty key maps to "Brak",
 * the no-access entry.
 */
using System.Collections.Generic;

namespace PrilaDex.Payroll.PersonalFiles.BusinessLayer
{
    public class PermissionListAccess
    {
        public static Dictionary<string, string> ListAccess = new Dictionary<string, string>
        {
            { "", "Brak" },
            { "ReadOnly", "Odczyt dokumentów" },
            { "ReadWrite", "Odczyt / Zapis dokumentów" },
            { "Admin", "Administrator" }
        };
    }
}
