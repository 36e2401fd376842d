using System;

namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// Constants of the payroll's e-declarations in the common library.
    /// </summary>
    public static class KDFConstant
    {
        /// <summary>
        /// The element kind of the users.
        /// </summary>
        public static readonly Guid ElementKindUzytkownicyGuid = new Guid("6F0B6C1E-3A52-4C1B-9E0B-1D6E0C5A0301");

        /// <summary>
        /// Shortcut prefix of the users' elements in the e-declarations; the user's id follows it.
        /// </summary>
        public const string ElementsUzytkkownicyPrzedrostekEDEGuid = "EDE";
    }
}
