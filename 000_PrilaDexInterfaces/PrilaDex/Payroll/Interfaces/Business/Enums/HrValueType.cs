namespace PrilaDex.Payroll.Interfaces.Business.Enums
{
    /// <summary>
    /// Kind of value an HR attribute holds. The lower-case and Polish names are the native
    /// manager's names for the same kinds.
    /// </summary>
    public enum HrValueType
    {
        Numeric = 0,
        String = 1,
        Date = 2,
        Dictionary = 3,

        /// <summary>
        /// A length of service in months and days.
        /// </summary>
        MonthsWithDays = 4,

        Number = Numeric,
        Double = Numeric,
        DateTime = Date,
        DictionaryId = Dictionary,
        Liczba = Numeric,
        single = Numeric,
        date = Date,
        single_element_from_dictionary = Dictionary,
        Text = String,
        DateYmd = Date,
        Int = Numeric,
        Int32 = Numeric,
        List = Dictionary,
        Dict = Dictionary,
        DictId = Dictionary,
        NumericDictionaryId = Dictionary,

        /// <summary>
        /// The new-employee wizard's dictionary values whose defaults are looked up in a
        /// dictionary (by element or attribute value): dictionary values themselves.
        /// </summary>
        Extended = Dictionary
    }
}
