/*
 * Holds only string constants for PIT reporting: the PIT-11 and PIT-8C form codes with their
 * variant numbers and .repx template file names, key names such as KodFormularza and
 * WariantFormularza, and two status option texts.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT
{
    internal class ReportsHelper
    {
        public const string EmptyNip           = "9999999999";
        public const string CodeForm             = "KodFormularza";
        public const string IdPracownikaPIT      = "IdPracownika";
        public const string ExportedStatus    = "Zastosuj dla wszystkich ze statusem wyeksportowana";
        public const string KrajIdentyfikatoraZagranicznego = "KrajIdentyfikatoraZagranicznego";
        public const string KrajNazwa = "KrajNazwa";
        public const string NazwaSkrocona        = "Nazwa";
        /// <summary>
        /// Each template file name repeats its form code and variant, here PIT-11 and 23. If
        /// PIT11VariantOfTheForm changes, this name is out of step unless it is changed as well.
        /// </summary>
        public const string PIT11_23 = "PIT-11_23.repx";
        public const string PIT11CodeForm        = "PIT-11";
        public const string PIT11VariantOfTheForm = "23";
        public const string PIT8C_8 = "PIT-8C_8.repx";
        public const string PIT8CCodeForm        = "PIT-8C";
        public const string PIT8CVariantOfTheForm = "8";
        public const string RodzajIdentyfikatoraZagranicznego = "RodzajIdentyfikatoraZagranicznego";
        public const string SentStatus     = "Zastosuj dla wszystkich ze statusem podpisana, wysłana lub potwierdzona";
        public const string USAdres = "USAdres";
        public const string VariantOfTheForm   = "WariantFormularza";
        /// <summary>
        /// Here and in OsobaUpowazniona the constant names are Polish while the values are English
        /// keys, so lookups match on the value.
        /// </summary>
        public const string OsobaWypelniajaca = "ExecutionPersonFullName";
        public const string OsobaUpowazniona = "AuthorizedPersonFullName";
        public const string ReferenceNumber = "ReferenceNumber";
    }   
}
