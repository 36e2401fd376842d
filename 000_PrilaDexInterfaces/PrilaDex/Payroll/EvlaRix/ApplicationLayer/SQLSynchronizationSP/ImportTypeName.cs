using System.ComponentModel;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.SQLSynchronizationSP
{
    /// <summary>
    /// Kinds of entries in the synchronization summary; the description is the text shown.
    /// </summary>
    public enum ImportTypeName
    {
        [Description("Dodano zdarzenie")]
        EventAdded,

        [Description("Usunięto zdarzenie")]
        EventRemoved,

        [Description("Nie usunięto zdarzenia")]
        EventNotRemoved,

        [Description("Nie dodano zdarzenia")]
        EventNotInsert,

        [Description("Brak danych pracownika")]
        EmployeeAttributeMissing,
    }
}
