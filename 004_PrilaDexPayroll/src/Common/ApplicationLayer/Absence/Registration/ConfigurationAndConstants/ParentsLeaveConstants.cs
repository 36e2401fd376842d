/*
 * Groups fixed texts for parenthood-related absences: names of absence kinds in one class, and
 * type or dimension texts in the other.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants
{
    public static class ParentsKindsAbsenceNames
    {
        public const string UrlopMacierzynskiRodzicielski = "Urlop macierzyński/rodzicielski";
        public const string UrlopOjcowski = "Urlop ojcowski";
        public const string UrlopZTytuluOpiekiNadDzieckiem = "Opieka nad dzieckiem - art. 188 KP";
        public const string UrlopWychowawczy = "Urlop wychowawczy";
        public const string UrlopRodzicielskiLaczonyZPraca = "Urlop rodzicielski łączony z pracą";
    }

    public static class ParentsTypesAbsenceNames
    {
        /// <summary>
        /// These two dimension texts are lower case, unlike the other names, so an exact match must
        /// keep that case.
        /// </summary>
        public const string RodzajWymiaruUrlopuDzienny = "dzienny";
        public const string RodzajWymiaruUrlopuGodzinowy = "godzinowy";
        /// <summary>
        /// Both texts embed their percentages, so they must be matched as whole strings.
        /// </summary>
        public const string UrlopRodzicielskiLaczonyZPraca100 = "Urlop rodzicielski (100%/60%)";
        public const string UrlopRodzicielskiLaczonyZPraca80 = "Urlop w pełnym wymiarze (80%)";
    }
}
