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

        Number = Numeric,
        Double = Numeric,
        DateTime = Date,
        DictionaryId = Dictionary,
        Liczba = Numeric,
        single = Numeric,
        date = Date,
        single_element_from_dictionary = Dictionary
    }
}
